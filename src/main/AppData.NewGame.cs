using System;

using data;
using game;
using kairo.unity.util;

using java.lang;
using java.util;

namespace main
{
	public partial class AppData
	{
		/// <summary>
		/// Loads every data table from the text files in dir: one UTF-8 file per table, row n
		/// being id n.
		/// </summary>
		public void LoadTables(string dir)
		{
			characters_			= LoadTable(dir, "character", (id, src) => new Character(id, src));
			areaData_			= LoadTable(dir, "area", (id, src) => new AreaData(src));
			affinityData_		= LoadTable(dir, "affinity", (id, src) => new AffinityData(id, src));
			bonusData_			= LoadTable(dir, "bonus", (id, src) => new BonusData(id, src));
			chipModels_			= LoadTable(dir, "chipmodel", (id, src) => new ChipModel(id, src));
			itemData_			= LoadTable(dir, "item", (id, src) => new ItemData(id, src));
			investData_			= LoadTable(dir, "invest", (id, src) => new InvestData(id, src));
			countryData_		= LoadTable(dir, "country", (id, src) => new CountryData(id, src));
			eventData_			= LoadTable(dir, "event", (id, src) => new EventData(id, src));
			excursionEventData_	= LoadTable(dir, "excursion", (id, src) => new ExcursionEventData(id, src));
			rankData_			= LoadTable(dir, "rank", (id, src) => new RankData(id, src));
			// In these texts "\n" stands for a line break.
			Func<int, string, string> text = (id, src) => src.Replace("\\n", "\n");
			EventData.stringTable_	= LoadTable(dir, "string", text);
			eventMsgs_				= LoadTable(dir, "eventmsg", text);
			talks_					= LoadTable(dir, "talk", text);
			news_					= LoadTable(dir, "news", text);
		}

		private static T[] LoadTable<T>(string dir, string name, Func<int, string, T> make)
		{
			string[] rows = System.IO.File.ReadAllLines(System.IO.Path.Combine(dir, name + ".txt"), System.Text.Encoding.UTF8);
			T[] table = new T[rows.Length];
			for(int i = 0; i < rows.Length; ++i) {
				table[i] = make(i, rows[i]);
			}
			return table;
		}

		/// <summary>
		/// Parses ";"-separated GetInt2Array lists ("1,2/3;;4"); an empty entry is an empty list.
		/// </summary>
		public static int[][][] GetInt3Array(string src)
		{
			if(src.Length == 0) { return new int[0][][]; }
			string[] parts = src.Split(';');
			int[][][] ret = new int[parts.Length][][];
			for(int i = 0; i < parts.Length; ++i) {
				ret[i] = GetInt2Array(parts[i]);
			}
			return ret;
		}

		/// <summary>
		/// Starts a new game: fresh save records and every table in its new-game state, docked at
		/// the home port on 1 April of year 1 at 8:00, with 5,000,000 in hand.
		/// </summary>
		public void NewGame()
		{
			save_		= new Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
			sysSave_	= new Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
			allHumans_			= new Vector();
			effect_				= new Vector();
			destructSmokes_		= new Vector();
			delayEvents_		= new Vector();
			popupMessages_		= new Vector();
			popupScriptBuffer_	= new Vector();
			popupFrame_			= 0;
			eventDay_			= 0;
			report_				= JTool.MakeArray<long[][]>(new int[]{ 2, 8 });
			// No judge sent yet.
			examChara_			= -1;
			examScore_			= new int[4];
			examMaxScore_		= new int[4];
			greatestExamRank_	= new int[rankData_.Length];
			greatestExamScore_	= new int[rankData_.Length];
			sectionCount_		= new int[rankData_.Length];
			sectionLatestExam_	= JTool.MakeArray<int[][]>(new int[]{ rankData_.Length, 4 });

			for(int i = 0; i < characters_.Length; ++i) { characters_[i].NewGame(); }
			for(int i = 0; i < areaData_.Length; ++i) { areaData_[i].NewGame(); }
			for(int i = 0; i < bonusData_.Length; ++i) { bonusData_[i].NewGame(); }
			for(int i = 0; i < itemData_.Length; ++i) { itemData_[i].NewGame(); }
			for(int i = 0; i < chipModels_.Length; ++i) { chipModels_[i].NewGame(); }
			for(int i = 0; i < investData_.Length; ++i) { investData_[i].NewGame(); }
			for(int i = 0; i < countryData_.Length; ++i) { countryData_[i].NewGame(); }

			haveChipModels_ = new int[chipModels_.Length];
			// Guests keep a wait score for every model they can visit, those with a use time.
			Vector visits = new Vector();
			for(int i = 0; i < chipModels_.Length; ++i) {
				if(chipModels_[i].useTime_ > 0) { visits.AddElement(new JInteger(i)); }
			}
			visitModelTable_ = new int[visits.Size()];
			for(int i = 0; i < visitModelTable_.Length; ++i) {
				visitModelTable_[i] = ((JInteger)visits.ElementAt(i)).IntValue();
			}

			// The home port is the first open country; the plan has one destination slot to fill.
			int home = 0;
			while(countryData_[home].state_ != CountryData.STATE_OPEN) { ++home; }
			cruisePlan_ = new int[]{ home, -1 };
			save_.ints[67] = cruisePlan_.Length;
			// Docked (port state 2) at the home port, the arrival done.
			save_.ints[42] = home;
			save_.ints[43] = 100;
			save_.ints[45] = 2;
			// The ride character is the home country's first king, as the start-country choice
			// would make it.
			for(int i = 0; i < characters_.Length; ++i) {
				if(characters_[i].hometown_ == home && characters_[i].Check(Character.FLAG_KING)) {
					save_.ints[8] = i;
					break;
				}
			}

			// Year, month and day count from 0.
			save_.ints[1] = 3;
			save_.ints[3] = 8 * 3600;
			save_.lngs[0] = 5000000;
			save_.strs[0] = "ひまわり号";

			maps_ = new Map[]{ new Map(0), new Map(1) };
			// The cursor starts on the middle of the open deck, at the centre of that chip.
			Map ship = maps_[0];
			Deck top = ship.deck_[ship.GetOpenDeck()];
			int[] cursor = ship.GetMapChipPosition(top.deckNo_, (top.lotLeft_ + top.lotRight_) / 2, (top.lotTop_ + top.lotBottom_) / 2);
			save_.ints[4] = cursor[0] + 22;
			save_.ints[5] = cursor[1] + 11;
		}

		/// <summary>
		/// Seconds since midnight.
		/// </summary>
		public int GetTime()
		{
			return save_.ints[3];
		}

		/// <summary>
		/// The season icon of a 0-based month: 0 spring (March to May), 1 summer, 2 autumn,
		/// 3 winter (December to February).
		/// </summary>
		public int GetSeason(int month)
		{
			return (month + 10) % 12 / 3;
		}

		/// <summary>
		/// Night runs from 18:00 to 6:00.
		/// </summary>
		public bool CheckNightTime()
		{
			int time = GetTime();
			return time < 6 * 3600 || 18 * 3600 <= time;
		}

		/// <summary>
		/// Night lighting is always on: no setting turns it off.
		/// </summary>
		public bool IsTimeEffectEnable()
		{
			return true;
		}

		/// <summary>
		/// The next port of the running cruise, -1 when none runs. Confirming a plan of n slots sets
		/// save_.ints[50] to 2n-1 legs left (sea, port, sea, ... sea home); leg k = 2n-1-ints[50]
		/// sails to slot k/2+1 when even and lies at slot (k+1)/2 when odd. Empty slots are passed
		/// by, and after the last slot the ship heads home.
		/// </summary>
		public int GetNextPort()
		{
			int left = save_.ints[50];
			if(left <= 0) { return -1; }
			int leg = cruisePlan_.Length * 2 - 1 - left;
			int slot = (leg % 2 == 0) ? leg / 2 + 1 : (leg + 1) / 2 + 1;
			while(slot < cruisePlan_.Length && cruisePlan_[slot] == -1) { ++slot; }
			return (slot < cruisePlan_.Length) ? cruisePlan_[slot] : GetStartPort();
		}

		/// <summary>
		/// The home port: slot 0 of the cruise plan.
		/// </summary>
		public int GetStartPort()
		{
			return cruisePlan_[0];
		}

		/// <summary>
		/// The top left of cell (x, y)'s 44x22 diamond on the ground, in map pixels; a fresh array.
		/// </summary>
		public int[] GetIsometric(int x, int y)
		{
			return new int[]{ (x - y) * 22, (x + y) * 11 };
		}

		/// <summary>
		/// An isometric pixel vector seen from above: the 2:1 squash undone. Linear, so it also
		/// turns velocities.
		/// </summary>
		public int[] TransormTopView(int x, int y)
		{
			return new int[]{ x, y * 2 };
		}
	}
}
