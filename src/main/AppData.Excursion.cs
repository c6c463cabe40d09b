using data;
using game;

using java.util;

namespace main
{
	public partial class AppData
	{
		// The tour desk, where guests book the excursion of a port of call.
		private const int TOUR_DESK = 143;

		/// <summary>
		/// At a port of call the guests staying aboard who can pay the tour desk's fare go on its
		/// excursion.
		/// </summary>
		private void StartExcursion()
		{
			Vector desks = maps_[0].modelTable_[TOUR_DESK];
			if(save_.ints[42] == GetStartPort() || desks.Size() == 0) { return; }
			Building desk = (Building)desks.FirstElement();
			Vector guests = maps_[0].humans_[Human.TYPE_CUSTOMER];
			for(int i = 0; i < guests.Size(); ++i) {
				Human guest = (Human)guests.ElementAt(i);
				if(guest.home_ != null && guest.lodgingDays_ < guest.lodgingDaysMax_ && guest.money_ >= desk.GetCharge() && !guest.GetCharacter().Check(Character.FLAG_JUDGE)) { guest.GoExcursion(desk); }
			}
		}

		/// <summary>
		/// True while the excursion holds the ship in port: guests are still out, or all are back
		/// and the result screen opens; closing it gives the departure signal.
		/// </summary>
		private bool CheckExcursion()
		{
			Vector back = new Vector();
			for(int m = 0; m < maps_.Length; ++m) {
				Vector guests = maps_[m].humans_[Human.TYPE_CUSTOMER];
				for(int i = 0; i < guests.Size(); ++i) {
					Human guest = (Human)guests.ElementAt(i);
					if(guest.excursion_ != null) { return true; }
					if(guest.excursionParam_ != null) { back.AddElement(guest); }
				}
			}
			if(back.Size() == 0) { return false; }
			form.SubForm result = new form.SubForm(form.SubForm.TYPE_EXCURSION_RESULT);
			result.ary1_ = back;
			Push(result);
			return true;
		}
	}
}
