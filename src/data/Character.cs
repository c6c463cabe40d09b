/*
 * Describes a character read from a tab-separated line and keeps its per-game state: hope, fans,
 * satisfaction limit, lodging, visitor-event and profit counters, and found state. NewGame resets
 * that state from the first values kept by Load. ChangeState recalculates hope for auto-hope
 * characters from how many such customers are found, and records each find in the system save.
 * Serialize and Deserialize handle the same fields in the same order, adding appearance fields
 * only for FLAG_JUDGE characters.
 */
using kairo.unity.util;

using java.lang;

using main;

namespace data
{
	public class Character : BaseData
	{
		/// <summary>
		/// Shared by all characters and cached by the first Load; ChangeState and GetMoney use it,
		/// so Load must run before either.
		/// </summary>
		static AppData apdat_;

		public string		name_;
		public int			hometown_;
		public int			gender_;
		public int			age_;
		int					money_;
		public int			firstHope_;
		public int			firstFan_;
		public int			head_;
		public int[]		body_;
		public int			talk_;
		public int			sunglasses_;

		public int			physique_;
		public int			height_;

		public int			firstSatisfactionMax_;

		public int visitorEventType_;
		public int[] visitorEventArg_;

		public int specialFacility_;
		public int[][] specialTermScript_;
		public int[][] specialExecScript_;

		public string		explain_;

		public int			satisfactionMax_;
		public int			hope_;
		public int			fan_;
		public int			lodgingCount_;
		public int			visitorEventCount_;
		public int			visitorEventLodgingCount_;
		public int			customersCount_;
		public int			fanUpCount_;
		public int			estimation_;
		public int			lastMonthProfit_;
		public int			thisMonthProfit_;
		public int			reserve_;

		public bool			new_;
		public bool			specialEventEnable_;

		public const int STATE_UNFINDED	= 0;
		public const int STATE_FINDED	= 1;
		
		public int state_;

		public const int FLAG_CUSTOMER		= 0x0001;
		public const int FLAG_INIT_FIND		= 0x0002;
		public const int FLAG_AUTO_HOPE		= 0x0004;
		public const int FLAG_INIT_SLOT		= 0x0008;
		public const int FLAG_SPECIAL		= 0x0010;

		public const int FLAG_KFAMILY		= 0x0020;
		public const int FLAG_MAIN_PEOPLE	= 0x0040;
		public const int FLAG_SUB_PEOPLE	= 0x0080;
		public const int FLAG_JUDGE			= 0x0100;
		
		public const int FLAG_KING			= 0x0200;
		public const int FLAG_GENERAL_HEAD	= 0x0400;
		public const int FLAG_GENERAL_BODY	= 0x0800;
		public const int FLAG_UNIQUE		= 0x1000;

		public const int ESTIMATION_MAX		= 5;

		public const int GENDER_MALE		= 0;
		public const int GENDER_FEMALE		= 1;

		public const int AGE_YOUNG			= 0;
		public const int AGE_MIDDLE			= 1;
		public const int AGE_OLD			= 2;
		public const int AGE_END			= 3;

		public static int[]					interestsFacilitys_;
		public static int[]					modelToInterestTable_;

		public const int PHYSIQUE_NORMAL	= 0;
		public const int PHYSIQUE_OLD		= 1;
		public const int PHYSIQUE_CHILD		= 2;

		public const int POPULARITY_MAX		= 100;

		public const int VISITOREVENT_PUBLICITY = 0;
		public const int VISITOREVENT_ITEM		= 1;
		public const int VISITOREVENT_LODGING	= 2;
		public const int VISITOREVENT_MONEYUP	= 3;
		public const int VISITOREVENT_BUILDUP	= 4;
		public const int VISITOREVENT_VOTE		= 5;

		public const int SPEVTTIMING_FACILITY	= 0;
		public const int SPEVTTIMING_CHECKOUT	= 1;

		public static readonly string[] VISITOREVENTSTR = new string[]
		{
			"宣伝効果",
			"ｱｲﾃﾑ発見効果",
			"連泊効果",
			"所持金の増額効果",
			"施設の強化効果",
			"ｶﾞｲﾄﾞへ多めに投票"
		};

		public static readonly int[] ROOM_RANK = new int[]
		{
			2,
			28,
			46
		};

		public Character(int id, string src)
		{
			id_ = id;
			Load(src);
		}

		public void NewGame()
		{
			hope_			= firstHope_;
			fan_			= firstFan_;
			fanUpCount_		= 0;
			estimation_		= 0;

			new_			= false;
			lastMonthProfit_ = 0;
			thisMonthProfit_ = 0;
			lodgingCount_	= 0;
			visitorEventCount_	= 0;
			visitorEventLodgingCount_ = 0;
			specialEventEnable_ = false;
			satisfactionMax_ = firstSatisfactionMax_;

			// Having any special action script makes the special event available from the start of
			// each game.
			if(specialExecScript_.Length > 0) {
				specialEventEnable_ = true;
			}

			// ChangeState runs after the resets so that, for auto-hope characters, it rebuilds
			// hope_ and the king limit from the first values just restored.
			ChangeState(STATE_UNFINDED);
			if(Check(FLAG_INIT_FIND)) { ChangeState(STATE_FINDED); }
		}

		public void Load(string src)
		{
			if(apdat_ == null) { apdat_ = AppData.GetInstance(); }
			int i = 0;
			// Columns are name, hometown, gender, age, money, first hope, first fans, head, six
			// body values, talk, sunglasses, physique, height, first satisfaction maximum,
			// visitor-event type and arguments, special facility, two scripts, explanation and
			// flag: 26 in all.
			string[] line = StringUtil.Split(src, "\t");
			name_			= line[i++];
			hometown_		= JInteger.ParseInt(line[i++]);
			gender_			= JInteger.ParseInt(line[i++]);
			age_			= JInteger.ParseInt(line[i++]);
			money_			= JInteger.ParseInt(line[i++]);
			firstHope_		= JInteger.ParseInt(line[i++]);
			firstFan_		= JInteger.ParseInt(line[i++]);
			head_			= JInteger.ParseInt(line[i++]);
			body_			= new int[6];
			for(int n = 0; n < body_.Length; ++n) {
				body_[n]	= JInteger.ParseInt(line[i++]);
			}
			talk_			= JInteger.ParseInt(line[i++]);
			sunglasses_		= JInteger.ParseInt(line[i++]);
			physique_		= JInteger.ParseInt(line[i++]);
			height_			= JInteger.ParseInt(line[i++]);
			firstSatisfactionMax_ = JInteger.ParseInt(line[i++]);
			visitorEventType_ = JInteger.ParseInt(line[i++]);
			visitorEventArg_ = AppData.GetIntArray(line[i++]);
			specialFacility_ = JInteger.ParseInt(line[i++]);
			specialTermScript_ = EventData.ReadScript(line[i++]);
			specialExecScript_ = EventData.ReadScript(line[i++]);
			explain_ = line[i++];
			flag_ = JInteger.ParseInt(line[i++]);

			// A body slot 0 of -1 takes the head value when a head is set.
			if(body_[0] == -1 && head_ != -1) { body_[0] = head_; }

			if(Check(FLAG_INIT_FIND)) {
				// Characters found at the start get 10 first fans when the data gives zero or
				// fewer.
				if(firstFan_ <= 0) { firstFan_ = 10; }
			}

			if(firstFan_ > 0) { ++fanUpCount_; }
		}

		public void ChangeState(int state)
		{
			if(Check(FLAG_AUTO_HOPE)) {
				// The count starts at 1 and grows by one for each found customer with
				// FLAG_AUTO_HOPE, this character included if already found: with 8 such found,
				// count is 9, so a king gains 9 / 7 = 1 hope and anyone else 9 / 4 = 2.
				int count = 1;
				for(int n = 0; n < apdat_.characters_.Length; ++n) {
					Character chara = apdat_.characters_[n];
					if(chara.state_ != STATE_FINDED) { continue; }
					if(!chara.Check(FLAG_CUSTOMER)) { continue; }
					if(!chara.Check(FLAG_AUTO_HOPE)) { continue; }
					++count;
				}
				// Hope restarts from firstHope_ on each call, so repeated calls do not stack.
				hope_ = firstHope_;
				if(Check(FLAG_KING)) {
					// Found kings are counted the same way: two found kings with a first maximum
					// of 50 give 60.
					int cnt = 0;
					for(int n = 0; n < apdat_.characters_.Length; ++n) {
						Character chara = apdat_.characters_[n];
						if(chara.state_ != STATE_FINDED) { continue; }
						if(!chara.Check(FLAG_KING)) { continue; }
						++cnt;
					}
					// Each found king adds 5 to the first maximum.
					satisfactionMax_ = firstSatisfactionMax_ + cnt * 5;
					hope_ += count / 7;
				}
				else {
					hope_ += count / 4;
				}
			}
			state_ = state;
			// Only customers are flagged as new when found.
			if(state == STATE_FINDED && Check(FLAG_CUSTOMER)) {
				new_ = true;
			}

			if(state_ == STATE_FINDED) {
				// Finds are marked by id in the first system save table; this method only sets the
				// mark and never clears it.
				apdat_.sysSave_.bins[0][id_] = 1;
			}
		}
		
		public void Serialize(java.io.OutputStream os)
		{
			// State and the two counts are stored as 16-bit shorts, so they keep their values only
			// within that range; the rest are written as ints.
			StreamUtil.WriteShort(os, (short)state_);
			StreamUtil.WriteShort(os, (short)lodgingCount_);
			StreamUtil.WriteShort(os, (short)customersCount_);
			StreamUtil.WriteInt(os, satisfactionMax_);
			StreamUtil.WriteInt(os, hope_);
			StreamUtil.WriteInt(os, fan_);
			StreamUtil.WriteInt(os, estimation_);
			StreamUtil.WriteInt(os, lastMonthProfit_);
			StreamUtil.WriteInt(os, thisMonthProfit_);
			StreamUtil.WriteInt(os, visitorEventCount_);
			StreamUtil.WriteInt(os, visitorEventLodgingCount_);
			StreamUtil.WriteBoolean(os, specialEventEnable_);
			StreamUtil.WriteBoolean(os, new_);
			// Deserialize reads these under the same flag test, so the flag bits from Load must be
			// the same at load time as they were at save time.
			if(Check(FLAG_JUDGE)) {
				StreamUtil.WriteInt(os, hometown_);
				StreamUtil.WriteInt(os, gender_);
				StreamUtil.WriteInt(os, age_);
				StreamUtil.WriteInt(os, money_);
				StreamUtil.WriteInt(os, head_);
				for(int i = 0; i < body_.Length; ++i) {
					StreamUtil.WriteInt(os, body_[i]);
				}
				StreamUtil.WriteInt(os, talk_);
				StreamUtil.WriteInt(os, sunglasses_);
				StreamUtil.WriteInt(os, physique_);
				StreamUtil.WriteInt(os, height_);
			}
		}

		public void Deserialize(java.io.InputStream stream)
		{
			state_	= StreamUtil.ReadShort(stream);
			lodgingCount_ = StreamUtil.ReadShort(stream);
			customersCount_ = StreamUtil.ReadShort(stream);
			satisfactionMax_= StreamUtil.ReadInt(stream);
			hope_	= StreamUtil.ReadInt(stream);
			fan_	= StreamUtil.ReadInt(stream);
			estimation_ = StreamUtil.ReadInt(stream);
			lastMonthProfit_ = StreamUtil.ReadInt(stream);
			thisMonthProfit_ = StreamUtil.ReadInt(stream);
			visitorEventCount_ = StreamUtil.ReadInt(stream);
			visitorEventLodgingCount_ = StreamUtil.ReadInt(stream);
			specialEventEnable_ = StreamUtil.ReadBoolean(stream);
			new_	= StreamUtil.ReadBoolean(stream);
			if(Check(FLAG_JUDGE)) {
				hometown_ = StreamUtil.ReadInt(stream);
				gender_ = StreamUtil.ReadInt(stream);
				age_ = StreamUtil.ReadInt(stream);
				money_ = StreamUtil.ReadInt(stream);
				head_ = StreamUtil.ReadInt(stream);
				for(int i = 0; i < body_.Length; ++i) {
					body_[i] = StreamUtil.ReadInt(stream);
				}
				talk_ = StreamUtil.ReadInt(stream);
				sunglasses_ = StreamUtil.ReadInt(stream);
				physique_ = StreamUtil.ReadInt(stream);
				height_ = StreamUtil.ReadInt(stream);

				// A restored hometown of -1 becomes 0, so GetMoney then scales by country 0's
				// finance instead of returning the money unchanged.
				if(hometown_ == -1) { hometown_ = 0; }
			}
		}

		public int GetSatisfactionMax()
		{
			return satisfactionMax_;
		}

		//  Returns estimation value.
		public int GetEstimationMax()
		{
			// Only fans above 10 count, and they raise the maximum quadratically: 30 fans give a =
			// 20 and 30 + 20 * 20 * 10 / 100 = 70, while 10 fans or fewer give 30.
			int a = AppData.ClampMin(fan_ - 10, 0);
			return 30 + (a * a * 10 / 100);
		}

		public bool CheckNormalCustomer()
		{
			return Check(FLAG_CUSTOMER) && !Check(FLAG_SPECIAL) && !Check(FLAG_KFAMILY);
		}

		public int GetMoney()
		{
			// ゼニ金じゃなかったら
			if(money_ >= 1000 || hometown_ == -1) { return(money_); }

			// Money below 1000 with a known hometown is scaled by that country's finance as a
			// percentage: 500 with a finance of 120 gives 600.
			CountryData country = apdat_.countryData_[hometown_];
			return(money_ * country.finance_ / 100);
		}

		public bool IsChimpan()
		{
			return(body_[0] == 34);
		}

		public bool IsKairo()
		{
			return(body_[0] == 33);
		}
	}
}
