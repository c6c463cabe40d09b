/*
 * Holds the per-instance state of one character or vehicle on a map: position and facing, bit
 * flags, a state code, script, queue and target data, building links and assorted counters, plus
 * the shared constant tables used to index them. The full constructor draws a fresh id from a
 * counter in the save data, then resets the fields, and seeds a four-slot position history through
 * _setup. SetPosition and RecordPosition share that history: each recorded position is averaged
 * with up to three earlier ones, and the rounded average becomes the integer drawX_/drawY_ used
 * for drawing.
 */
using data;
using java.util;
using kairo.unity.ui;
using main;

namespace game
{
	//パスファインドを使わない移動は正方形ベースの話
	public partial class Human
	{
		//プレイしてる状態でセーブすると、アップデートの座標が2回計算されて
		//その分の誤差が出るので
		//座標表示の値を再度関数に格納してセーブから復帰してを繰り返したら
		//徐々にずれるぞ。

		private static AppData apdat_;
		/// <summary>
		/// Both statics are shared by every instance and reassigned from GetInstance by each
		/// constructor, so the last constructed Human sets them for all.
		/// </summary>
		private static Canvas canvas_;

		/// <summary>
		/// TYPE_END is one past the last type value; TYPE_VEHICLE is the only type tested in this
		/// code, where it changes the smoothing threshold in RecordPosition.
		/// </summary>
		public const int TYPE_WORKER   = 0;
		public const int TYPE_CUSTOMER = 1;
		public const int TYPE_VEHICLE  = 2;
		public const int TYPE_SPECIAL  = 3;
		public const int TYPE_END      = 4;

		public Map map_;

		/// <summary>
		/// Taken from the counter at apdat_.save_.ints[14] in _init; left at zero by the
		/// one-argument constructor.
		/// </summary>
		public int id_;
		public int characterIndex_;
		public int type_;
		public float x_, y_;
		public int h_;//浮く高さ
		public int deck_;//current deck
		public float vx_, vy_;
		public int dir_;
		public int frame_;
		/// <summary>
		/// Bit field built from the FLAG_ constants below; combine them with bitwise OR and test
		/// them with AND.
		/// </summary>
		public int flag_;
		public int money_;
		public int order_;//注文品
		public int headDir_;//額の方向
		public int auraLevel_;
		public int auraTime_;
		public int exchange_;
		public int exchangeDeciaml_;//小数１けた目
		public int satisfaction_;//満足度。印象とは別物。
		public int continuousVisit_;//連続来訪記録
		public int rope_;//ロープ設置してた時間
		public int atriumFromDeck_;
		public int atriumToDeck_;
		public int addSatisfactionValue_;//満足度表示演出用
		public int addSatisfactionFrame_;
		public int estimation_;
		public int estimationMax_;

		public const int EXCHANGE_MAX = 2;

		public int drawX_, drawY_;

		public int[] lastOnMapChip_;

		/// <summary>
		/// Each flag is a distinct single bit from 0x0001 up to 0x2000, fourteen bits in all, so
		/// any mix fits in flag_ without overlap.
		/// </summary>
		public const int FLAG_SWIMSUIT       = 0x0001;
		public const int FLAG_ALREADY_ROOM   = 0x0002;
		public const int FLAG_EXIT           = 0x0004;//今日アクティビティでてるよ
		public const int FLAG_NIGHTINTERST   = 0x0008;//夜間興味旺盛！夜に入ろうよ
		public const int FLAG_RUN            = 0x0010;
		public const int FLAG_KFAMILY        = 0x0020;//最初から関係性が決まっている
		public const int FLAG_TRACE          = 0x0040;//トレースするか
		public const int FLAG_RETURN         = 0x0080;//スクリプトの処理後
		public const int FLAG_TRUNK          = 0x0100;
		public const int FLAG_FLY            = 0x0200;//飛行中
		public const int FLAG_CLIMB_HELI     = 0x0400;//ヘリ登場演出
		public const int FLAG_POKER          = 0x0800;
		public const int FLAG_NEED_SLEEP     = 0x1000;//寝る予定の人＝＞立ち寝の人が寝てたらおこして寝るように
		public const int FLAG_CLIP           = 0x2000;

		public Building home_;
		public Building workshop_;
		public Building visit_;
		public Building reserve_;
		public int lodgingDaysMax_;

		public int lodgingDays_;
		public int wakeupTime_;
		public int bedtime_;
		public int inviteInvest_;
		public int lastVisitModel_;
		public int visitNode_;
		public bool draw_;
		public int visitTotalTime_;
		public int visitTime_;
		public int traceRecordIndex_;
		public int traceRecordNum_;
		/// <summary>
		/// Each inner array is one trace record, laid out by the TRACE_ indices below.
		/// </summary>
		public int[][] traceRecords_;
		public Human follow_;
		public int followIndex_;
		public Vector followers_;
		public Human vehicle_;
		public int[] visitWait_;//アクティビティの順番待ちスコア

		/// <summary>
		/// Field positions inside one traceRecords_ entry: map, deck, x, y and direction; TRACE_END
		/// (5) is the record length.
		/// </summary>
		public const int TRACE_MAP = 0;
		public const int TRACE_DECK = 1;
		public const int TRACE_X = 2;
		public const int TRACE_Y = 3;
		public const int TRACE_DIR = 4;
		public const int TRACE_END = 5;
		public const int TRACEINTERVAL = 6;

		public const int WORKTYPE_EMBARK   = 0;
		public const int WORKTYPE_EXCURSION = 1;
		public int workType_;

		public const int CUSTOMERTYPE_CLUISE   = 0;
		public const int CUSTOMERTYPE_TRAVELER = 1;
		public int customerType_;

		/// <summary>
		/// Each actionRecord_ entry has two slots: slot ACTREC_NAME holds a string, and slot
		/// ACTREC_INTARY holds an int array indexed by the ACTRECINT_ constants, whose length is
		/// ACTRECINT_END (3).
		/// </summary>
		public const int ACTREC_NAME    = 0;
		public const int ACTREC_INTARY  = 1;
		public const int ACTREC_END     = 2;
		public const int ACTRECINT_ID         = 0;
		public const int ACTRECINT_MONEY      = 1;
		public const int ACTRECINT_SATISFACTION = 2;
		public const int ACTRECINT_END        = 3;

		public Vector actionRecord_;//list< [string, int[id,money,satisfaction]] >

		/// <summary>
		/// state_ holds one of these codes; _init starts every new Human in STATE_NORMAL through
		/// ChangeState.
		/// </summary>
		public const int STATE_NORMAL            = 0;
		public const int STATE_HIDE              = 1;
		public const int STATE_WORKSHOP          = 2;
		public const int STATE_VISIT             = 3;
		public const int STATE_HOME              = 4;
		public const int STATE_SLEEP             = 5;
		public const int STATE_EMBARK_WAIT       = 6;// スクリプト空で乗船場いる人。要はEMBARKの前
		public const int STATE_GANGWAYOFF_WAIT   = 7;// 下船側の処理を止める
		public const int STATE_EXCURSION_WAIT    = 8;// 集合確認(人)
		public const int STATE_VEHICLE_READY     = 9;// 集合確認(車)。集合させたよ
		public const int STATE_RIDE              = 10;// 車に乗ってる
		public const int STATE_EXCURSION_EXEC    = 11;
		public const int STATE_EMBARK            = 12;// 乗船側の処理を止める
		public const int STATE_SHIP_WAIT         = 13;
		public const int STATE_SHIP_SEND_OFF     = 14;// 手を振ってるとき(出航まで)
		public const int STATE_HOVERING          = 15;// 空中浮遊
		public const int STATE_CLIMB             = 16;
		public const int STATE_HELI_WAIT         = 17;
		public const int STATE_BUS_RETURN_READY  = 18;
		public const int STATE_ROOM_SEARCH       = 19;

		public int state_;

		public int fukidashiTime_;//顔文字表示するときのやつ
		public int fukidashiTimeMax_;
		public int fukidashiNo_;
		public int fukidashiDelay_;

		public int drawFukidashiTime_;
		public int drawFukidashiTimeMax_;
		public int drawFukidashiNo_;

		public const int FUKIDASHI_HEIGHT = 2;

		//human_core
		public const int DIR_UP = 0;
		public const int DIR_RIGHT = 1;
		public const int DIR_DOWN = 2;
		public const int DIR_LEFT = 3;

		/// <summary>
		/// Script command codes, numbered without gaps from 0 to 79; a new code must not reuse an
		/// existing value.
		/// </summary>
		public const int SCR_MOVE          = 0;//スクリプトで使うよー
		public const int SCR_MOVE_STEP     = 1;
		public const int SCR_MOVE_ROUTE    = 2;
		public const int SCR_MOVE_ACL      = 3;
		public const int SCR_ROTATE        = 4;
		public const int SCR_STATE         = 5;
		public const int SCR_REMOVE        = 6;
		public const int SCR_WAIT          = 7;
		public const int SCR_ANIMATION     = 8;
		public const int SCR_FUKIDASHI     = 9;
		public const int SCR_PICK          = 10;
		public const int SCR_PUT           = 11;
		public const int SCR_QUEUE         = 12;
		public const int SCR_RETURN        = 13;
		public const int SCR_CHARA_STATE   = 14;
		public const int SCR_EVENT         = 15;
		public const int SCR_FLAG          = 16;
		public const int SCR_FLAG_ON       = 17;
		public const int SCR_FLAG_OFF      = 18;
		public const int SCR_RECEPTION     = 19;
		public const int SCR_CLEAR_QUEUE   = 20;
		public const int SCR_IDLE          = 21;
		public const int SCR_CHECK_IN      = 22;
		public const int SCR_CHECK_OUT     = 23;
		public const int SCR_SATISFACTION  = 24;
		public const int SCR_ESTIMATION    = 25;
		public const int SCR_SCRIPT_BIND   = 26;
		public const int SCR_ACTION        = 27;
		public const int SCR_SET_VISITTIME = 28;
		public const int SCR_SET_LODGING_FRAME = 29;
		public const int SCR_DECK_CHANGE   = 30;
		public const int SCR_MAP_CHANGE    = 31;
		public const int SCR_EXCURSION_START  = 32;
		public const int SCR_DUMP_PASSENGER  = 33;
		public const int SCR_EAT             = 34;
		public const int SCR_DRINK           = 35;
		public const int SCR_VENDOR          = 36;
		public const int SCR_READ            = 37;
		public const int SCR_SLOT            = 38;
		public const int SCR_GOLF            = 39;
		public const int SCR_DANCE_SINGLE    = 40;
		public const int SCR_DANCE_PAIR      = 41;
		public const int SCR_TENNIS_SINGLE   = 42;
		public const int SCR_TENNIS_PAIR     = 43;
		public const int SCR_SMOKE           = 44;
		public const int SCR_POKER           = 45;
		public const int SCR_ROULETTE        = 46;
		public const int SCR_VISIT           = 47;
		public const int SCR_SET_VISIT_NODE  = 48;
		public const int SCR_ORDER           = 49;
		public const int SCR_SET_NODE_ARG    = 50;
		public const int SCR_GET_COMMODITY   = 51;
		public const int SCR_REGI           = 52;
		public const int SCR_START_NODE_QUEUE = 53;
		public const int SCR_NODE_QUEUE       = 54;
		public const int SCR_EMBARK          = 55;
		public const int SCR_PAY_VISIT_CHARGE = 56;
		public const int SCR_PAY_VISIT_SATISFACTION = 57;
		public const int SCR_HEAD_DIR        = 58;
		public const int SCR_SET_QUEUE       = 59;
		public const int SCR_AURA            = 60;
		public const int SCR_EXCHANGE_CHECK  = 61;
		public const int SCR_EXCHANGE_CALL   = 62;
		public const int SCR_EXCHANGE_CALL_RECV = 63;
		public const int SCR_EXCURSION_GAUGE = 64;
		public const int SCR_COME_INVITE     = 65;
		public const int SCR_INVITE_FINISH    = 66;
		public const int SCR_ASCEND_DESCENT   = 67;
		public const int SCR_ROPE             = 68;
		public const int SCR_CLIMB_UP         = 69;//ヘリから垂らしたロープでのぼる。
		public const int SCR_CLIMB_DOWN       = 70;//ヘリから垂らしたロープでおりる。
		public const int SCR_EXCURSION_WAIT   = 71;
		public const int SCR_EXCURSION_RESULT = 72;
		public const int SCR_IMPRESSION       = 73;
		public const int SCR_CHIMPAN_GOLF     = 74;
		public const int SCR_CHIMPAN_SIT_BANANA = 75;
		public const int SCR_CHIMPAN_STAND_BANANA = 76;
		public const int SCR_KAIRO_STAND_SLEEP = 77;
		public const int SCR_KAIRO_SIT_SLEEP   = 78;
		public const int SCR_SUNBATH_DRINK     = 79;


	// スクリプト
		public Vector script_;
		/// <summary>
		/// Both constructors set overwriteSeb_ and insertScriptIndex_ to -1.
		/// </summary>
		private int overwriteSeb_;
		private int insertScriptIndex_;

		/// <summary>
		/// positionIndex_ is the slot that the next RecordPosition writes. positionListNum_ counts
		/// the filled slots and is capped at positionList_.Length. positionList_ is a ring buffer
		/// of x,y pairs.
		/// </summary>
		private int positionIndex_;
		private int positionListNum_;
		private float[/*4*/][/*x,y*/] positionList_;

	// Queue state
		public int queueModelId_;
		public int queueType_;
		public int queueXi_, queueYi_;//浸水対策
		public int queueDirection_;
		public int queueIndex_;
		public int queueBaseNode_, queueThisNode_;
		public const int QUEUETYPE_HOME      = 0;
		public const int QUEUETYPE_PICK_PUT  = 1;
		public const int QUEUETYPE_LOBBY_IN  = 2;
		public const int QUEUETYPE_LOBBY_OUT = 3;
		public const int QUEUETYPE_VISIT     = 4;
		public const int QUEUETYPE_EMBARK    = 5;
		public const int QUEUETYPE_EXCURSION = 6;
		public const int QUEUETYPE_WORKSHOP  = 7;

	// Target state
		public int targetType_;
		public int targetMap_;
		public int targetDeck_;
		public int targetX_;
		public int targetY_;
		public ChipModel targetModel_;
		public const int TARGETTYPE_MODEL = 0;
		public const int TARGETTYPE_POINT = 1;

	// Excursion
		public int[] excursionResult_;
		public const int EXCUR_HAPPY   = 0;
		public const int EXCUR_EVENT   = 1;
		public const int EXCUR_COUNTRY = 2;
		public const int EXCUR_WAIT   = 3;
		public const int EXCUR_END     = 4;

	// ptr buf
		public int[][] paintInfo_ = JTool.MakeArray<int[][]>(new int[]{3, 9});
		public int paintNum_;
		public int paintCalcOffsetX_;
		public int paintCalcOffsetY_;

		public int headCenterX_;
		public int headTopY_;

		/// <summary>
		/// DEFAULT_SPEED is defined as BASE_SPEED, so both are 2.23 and changing BASE_SPEED changes
		/// both.
		/// </summary>
		public const float BASE_SPEED = 2.23f;
		public const float DEFAULT_SPEED = BASE_SPEED;
		public const int SATISFACTION_RANK_MAX = 5;

		public Building excursion_;
		/// <summary>
		/// Indexed by the EXCURPARAM_ constants; EXCURPARAM_END (3) is the element count.
		/// </summary>
		public int[] excursionParam_;
		public const int EXCURPARAM_QUALITY = 0;
		public const int EXCURPARAM_CHARGE = 1;
		public const int EXCURPARAM_AFFINITY = 2;
		public const int EXCURPARAM_END = 3;


		public int paySatisfactionWait_;//満足度支払い用機械待ち時間
		public int payMoneyWait_;
		public int clothingWait_;

	//debug
		public int debug_ = -1;

	//atmか。
		public const int ATM_MIN = 5000;
		public const int ATM_RATE = 20;

		public const int ENCHANT_MONEY = 0;
		public const int ENCHANT_SPEEDUP = 1;

		public int enchant_;
		public int enchantTime_;

		//移設
		private static int[] action_priority;
		private int deserializeWorkshopMap_;
		private int deserializeWorkshop_;
		private int deserializeHomeMap_;
		private int deserializeHome_;
		private int deserializeVisitMap_;
		private int deserializeVisit_;
		private int deserializeReserveMap_;
		private int deserializeReserve_;
		private int deserializeExcursion_;
		private int deserializeVehicle_;
		private int deserializeFollow_;
		private int[] deserializeFollowers_;

		/// <summary>
		/// VISITP_ indices run from 0 to 5 without gaps.
		/// </summary>
		public const int VISITP_FACILITY = 0;
		public const int VISITP_MORNING = 1;
		public const int VISITP_NIGHT = 2;
		public const int VISITP_COUNT = 3;
		public const int VISITP_GROUP = 4;
		public const int VISITP_WAIT = 5;

		private int[] moveStart_tmp = new int[2];

		/// <summary>
		/// Light constructor: it sets the map and the -1 markers but leaves id_, script_ and
		/// positionList_ unassigned. SetPosition and RecordPosition need positionList_ allocated
		/// before they are called.
		/// </summary>
		public Human(Map map)
		{
			apdat_ = AppData.GetInstance();
			canvas_ = Canvas.GetInstance();

			map_ = map;
			overwriteSeb_ = -1;
			fukidashiNo_ = -1;
			drawFukidashiNo_ = -1;

			insertScriptIndex_ = -1;
			enchant_ = -1;
		}

		public Human(Map map, int type, int charaIndex)
		{
			apdat_ = AppData.GetInstance();
			canvas_ = Canvas.GetInstance();

			// All the setup is in _init, so this constructor adds only the static singleton
			// lookups.
			_init(map, type, charaIndex);
		}

		private void _init(Map map, int type, int charaIndex)
		{
			// id_ takes the counter's current value, and the counter then advances to the next
			// value that no Human in allHumans_ holds. For example, with the counter at 7 and
			// humans 8 and 9 present, id_ becomes 7 and the counter stops at 10. The modulo wraps
			// the counter to 0 rather than overflowing.
			id_ = apdat_.save_.ints[14];
			while(true){
				apdat_.save_.ints[14] = (apdat_.save_.ints[14] + 1) % int.MaxValue;
				bool unused = true;
				for (int p = 0; p < apdat_.allHumans_.Size() && unused; ++p){
					Human hum = (Human)apdat_.allHumans_.ElementAt(p);
					if(hum.id_ == apdat_.save_.ints[14]){
						unused = false;
					}
				}
				if(unused){
					break;
				}
			}
			// charaIndex must be a valid index into apdat_.characters_; the entry supplies the
			// starting money_.
			Character chartable = apdat_.characters_[charaIndex];

			map_ = map;
			characterIndex_ = charaIndex;
			fukidashiNo_ = -1;
			drawFukidashiNo_ = -1;
			type_ = type;
			overwriteSeb_ = -1;
			dir_ = DIR_DOWN;
			script_ = new Vector();

			insertScriptIndex_ = -1;

			lodgingDaysMax_ = 0;
			lodgingDays_ = 0;
			inviteInvest_ = -1;
			lastVisitModel_ = -1;

			order_ = -1;
			headDir_ = -1;
			auraLevel_ = 0;
			auraTime_ = -1;
			exchange_ = 0;
			exchangeDeciaml_ = 0;
			satisfaction_ = 0;
			money_ = chartable.GetMoney();
			rope_ = 0;
			enchant_ = -1;

			// These three calls come after the field resets above.
			ClearQueue();
			ClearTarget();
			ChangeState(STATE_NORMAL);

			actionRecord_ = new Vector();

			// One wait score for each entry of apdat_.visitModelTable_, so its length follows that
			// table.
			visitWait_ = new int[apdat_.visitModelTable_.Length];

			// Called last, so type_ is already set, and RecordPosition reads x_ and y_ at their
			// defaults (0,0 on a new instance).
			_setup();
		}

	// setup, map berthing, state
		private void _setup()
		{
			// Both branches allocate 4 slots of x,y, so vehicles and other types currently keep
			// the same history length.
			if (type_ == TYPE_VEHICLE)//boat
			{
				positionList_ = JTool.MakeArray<float[][]>(new int[]{4, 2});
			}
			else
			{
				positionList_ = JTool.MakeArray<float[][]>(new int[]{4, 2});
			}
			positionIndex_ = 0;
			positionListNum_ = 0;
			// Seeds the history with the current position, so positionListNum_ becomes 1 and
			// drawX_/drawY_ match x_/y_.
			RecordPosition();
		}

		/*
		 * x_, y_, dir_, positionList を設定する。
		 * @param x, y			設定座標。
		 * @param dir			初期向き。
		 */
		public void SetPosition(float x, float y, int dir)
		{
			x_    = x;
			y_    = y;
			dir_  = dir;

			// Clearing the history before recording makes the draw position jump straight to the
			// new spot rather than averaging it with old positions.
			positionIndex_ = 0;
			positionListNum_ = 0;
			RecordPosition();
		}

		public void RecordPosition()
		{
			// Writes the newest sample, caps the count at the buffer length (4), then wraps the
			// write index, so older samples are overwritten in turn.
			positionList_[positionIndex_][0] = x_;
			positionList_[positionIndex_][1] = y_;
			++positionListNum_;
			if (positionListNum_ > positionList_.Length)
			{
				positionListNum_ = positionList_.Length;
			}
			positionIndex_ = (positionIndex_ + 1) % positionList_.Length;

			float ave_x = 0.0f, ave_y = 0.0f;
			// Walks backward from the newest sample. With positionIndex_ just wrapped to 0 and
			// four samples, the indices are (0+4-0-1)%4=3, then 2, 1, 0.
			for (int count = 0; count < positionListNum_; count++)
			{
				ave_x += positionList_[(positionIndex_ + positionList_.Length - count - 1) % positionList_.Length][0];
				ave_y += positionList_[(positionIndex_ + positionList_.Length - count - 1) % positionList_.Length][1];
			}
			if (positionListNum_ > 0)
			{
				ave_x = ave_x / positionListNum_;
				ave_y = ave_y / positionListNum_;
			}
			//移動偏差
			float dif = 6f;
			//船でやるとき除外
			if (type_ == TYPE_VEHICLE)
			{
				dif = 100;
			}
			//矯正量がおおきすぎたらとめる
			float diff_x = ave_x - x_;
			if (diff_x < -dif || dif < diff_x)
			{
				ave_x = x_;
			}
			float diff_y = ave_y - y_;
			if (diff_y < -dif / 2 || dif / 2 < diff_y)
			{
				ave_y = y_;
			}
			//四捨五入処理
			diff_x = ave_x - (int)ave_x;
			if (0.5f <= diff_x)
			{
				ave_x += 1;
			}
			if (diff_x <= -0.5f)
			{
				ave_x -= 1;
			}
			diff_y = ave_y - (int)ave_y;
			if (0.5f <= diff_y)
			{
				ave_y += 1;
			}
			if (diff_y <= -0.5f)
			{
				ave_y -= 1;
			}
			// Only drawX_ and drawY_ receive the smoothed value; x_ and y_ are left unchanged.
			drawX_ = (int)ave_x;
			drawY_ = (int)ave_y;
		}
	}
}
