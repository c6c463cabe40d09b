using data;
using main;

namespace game
{
	public partial class Human
	{
		// Frames at the tour desk and ashore on the tour.
		private const int DESK_FRAME = 20;
		private const int EXCURSION_FRAME = 300;
		// One guest in this many brings an excursion event home.
		private const int EXCURSION_EVENT_RATE = 3;

		/// <summary>
		/// The guest books the tour desk's excursion: to the desk, ashore by the gangway and away
		/// from the quay's end for the tour, then back aboard to the cabin. The fare is paid on the
		/// result screen from excursionParam_: the desk's quality and charge and its affinity with
		/// the guest.
		/// </summary>
		public void GoExcursion(Building desk)
		{
			Character chara = GetCharacter();
			int area = apdat_.countryData_[AppData.ClampMin(chara.hometown_, 0)].area_;
			excursion_ = desk;
			excursionParam_ = new int[EXCURPARAM_END];
			excursionParam_[EXCURPARAM_QUALITY] = desk.GetQuality();
			excursionParam_[EXCURPARAM_CHARGE] = desk.GetCharge();
			excursionParam_[EXCURPARAM_AFFINITY] = desk.affinities_[AffinityData.GetAffinity(area, chara.gender_)];
			LeaveVisit();
			ClearScript();
			ChangeState(STATE_NORMAL);
			int[] pos = GetNodePosition(desk, 0);
			AddCommand(SCR_MOVE_ROUTE, desk.mapchip_.deck_, pos[0], pos[1]);
			AddCommand(SCR_WAIT, DESK_FRAME);
			Map port = apdat_.maps_[1];
			Building gangway = port.GetGangway(137, 1);
			int deck = gangway.mapchip_.deck_;
			int[] quay = GetNodePosition(gangway, 0);
			int[] aboard = GetAboardPosition(quay);
			int[] end = GetQuayEnd(port);
			AddCommand(SCR_MOVE_ROUTE, deck, aboard[0], aboard[1]);
			AddCommand(SCR_MAP_CHANGE, port.type_, deck, quay[0], quay[1]);
			AddCommand(SCR_MOVE_ROUTE, deck, end[0], end[1]);
			AddCommand(SCR_STATE, STATE_EXCURSION_EXEC, 0);
			AddCommand(SCR_WAIT, EXCURSION_FRAME);
			AddCommand(SCR_STATE, STATE_NORMAL, 0);
			AddCommand(SCR_MOVE_ROUTE, deck, quay[0], quay[1]);
			AddCommand(SCR_MAP_CHANGE, 0, deck, aboard[0], aboard[1]);
			AddCommand(SCR_EXCURSION_RESULT);
			AddCommand(SCR_RETURN);
		}

		/// <summary>
		/// Back aboard: the port country's sightseeing gauge rises by the tour's quality, shown at
		/// the screen's corner, and now and then the guest brings an excursion event home.
		/// </summary>
		private void ExcursionResult()
		{
			int country = apdat_.save_.ints[42];
			CountryData cd = apdat_.countryData_[country];
			int gauge = AppData.ClampMin(excursionParam_[EXCURPARAM_QUALITY] / 5, 1);
			cd.excursionGauge_ = AppData.ClampMax(cd.excursionGauge_ + gauge, cd.excursionGaugeMax_);
			apdat_.AddEffectExcursion(gauge);
			excursionResult_ = new int[EXCUR_END];
			excursionResult_[EXCUR_COUNTRY] = country;
			excursionResult_[EXCUR_EVENT] = (AppData.Random(EXCURSION_EVENT_RATE) == 0) ? AppData.Random(apdat_.excursionEventData_.Length) : -1;
			excursion_ = null;
		}
	}
}
