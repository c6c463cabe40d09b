/*
 * Describes a bonus read from a tab-separated line, with facility, placement, spec and affinity
 * lists and two scripts. NewGame resets its found state; Serialize and Deserialize store that
 * state as one byte and one boolean. ChangeState is the path through which finding takes effect:
 * event bonuses run their action script, and items tied to this bonus through AppData are marked
 * found as well.
 */
using kairo.unity.util;

using java.lang;

using main;

namespace data
{
	public class BonusData : BaseData
	{
		public string		name_;
		public int			type_;
		public int[]		facilities_;
		public int			locationGroup_;
		public int[]		place_;
		public int[]		deck_;
		public int[][]		aroundFacility_;
		public int[]		speck_;
		public int[]		affinity_;
		public int[][]		eventTerm_;
		public int[][]		eventExec_;
		public string		explain_;

		public const int FLAG_MUTUAL	= 0x01;
		public const int FLAG_INIT		= 0x02;

		public const int TYPE_LOCATION		= 0;
		public const int TYPE_COMBINATION	= 1;
		public const int TYPE_EVENT			= 2;

		public const int PLACE_NONE		= -1;
		public const int PLACE_INDOOR	= 0;
		public const int PLACE_OUTDOOR	= 1;
		public const int PLACE_ROOF		= 2;
		public const int PLACE_NOT_ROOF	= 3;
		public const int PLACE_VALCONY	= 4;
		public const int PLACE_SEA_SIDE	= 5;

		public const int SPEC_CHARGE	= 0;
		public const int SPEC_QUALITY	= 1;
		public const int SPEC_ATTRACTION = 2;

		public const int STATE_UNFINDED	= 0;
		public const int STATE_FINDED	= 1;
		
		public int state_;
		public bool new_;

		public BonusData(int id, string src)
		{
			id_ = id;
			Load(src);
		}

		public void Load(string src)
		{
			int i = 0;
			// Thirteen columns are read in fixed order; list columns go through AppData's array
			// parsers and the two script columns through EventData.ReadScript.
			string[] line = StringUtil.Split(src, "\t");
			name_			= line[i++];
			type_			= JInteger.ParseInt(line[i++]);
			facilities_		= AppData.GetIntArray(line[i++]);
			locationGroup_	= JInteger.ParseInt(line[i++]);
			place_			= AppData.GetIntArray(line[i++]);
			deck_			= AppData.GetIntArray(line[i++]);
			aroundFacility_	= AppData.GetInt2Array(line[i++]);
			speck_			= AppData.GetIntArray(line[i++]);
			affinity_		= AppData.GetIntArray(line[i++]);
			eventTerm_		= EventData.ReadScript(line[i++]);
			eventExec_		= EventData.ReadScript(line[i++]);
			explain_		= line[i++];
			flag_			= JInteger.ParseInt(line[i++]);
		}

		public void NewGame()
		{
			new_	= false;
			ChangeState(STATE_UNFINDED);
			// Bonuses with FLAG_INIT start found, so their ChangeState side effects (scripts and
			// item finds) also run at the start of each new game.
			if(Check(FLAG_INIT)) {
				ChangeState(STATE_FINDED);
				new_ = false;
			}
		}

		public void Deserialize(java.io.InputStream stream)
		{
			state_	= StreamUtil.ReadByte(stream);
			new_	= StreamUtil.ReadBoolean(stream);
		}

		public void Serialize(java.io.OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
		}

		public string GetFacilityName()
		{
			AppData apdat = AppData.GetInstance();

			// A bonus on exactly one facility uses that facility model's name; otherwise ids 21
			// and 22 get their own localized labels and every other bonus a shared one.
			if(facilities_.Length == 1) {
				return(apdat.chipModels_[facilities_[0]].name_);
			}
			if(id_ == 21) { return(form.MyFormBase.LT("ｸﾞﾙｰﾌﾟA")); }
			if(id_ == 22) { return(form.MyFormBase.LT("ｸﾞﾙｰﾌﾟB")); }
			return(form.MyFormBase.LT("船室"));
		}

		public string GetEffectRange()
		{
			// The range is mutual when FLAG_MUTUAL is set, or when a combination bonus's only
			// facility is also its only neighbouring facility.
			if(		Check(FLAG_MUTUAL)
				||	(type_ == TYPE_COMBINATION && facilities_.Length == 1 && aroundFacility_.Length == 1 &&
					 facilities_[0] == aroundFacility_[0][0])) {
				return(form.MyFormBase.LT("お互いに"));
			}
			return(form.MyFormBase.LT("<0>側の", GetFacilityName()));
		}

		public void ChangeState(int state)
		{
			state_ = state;
			// The action script runs on every call that sets the found state, not only on the
			// first.
			if(type_ == TYPE_EVENT && state == STATE_FINDED) {
				AppData apdat = AppData.GetInstance();
				apdat.ExecuteScript(eventExec_);
			}
			// A theatre bonus found finds the programme of its dancer.
			if(state == STATE_FINDED) {
				AppData apdat = AppData.GetInstance();
				// Every item is scanned on each find; an item matches when its special facility is
				// 138 and the theatre bonus for its first data value is this bonus.
				for(int i = 0; i < apdat.itemData_.Length; ++i) {
					ItemData item = apdat.itemData_[i];
					if(item.specialSettingFacility_ == 138 && apdat.GetTheaterBonusFromDancerId(item.data_[0][0]) == id_) {
						item.ChangeState(ItemData.STATE_FINDED);
					}
				}
			}
		}
	}
}
