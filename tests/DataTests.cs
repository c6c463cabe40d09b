/*
 * Checks that tab-separated table rows for characters, areas, bonuses, affinities and categories
 * parse into the expected fields. It also checks that characters and areas survive a Serialize and
 * Deserialize round trip, and that page paths reach the analytics tracker. Tests that touch the
 * shared AppData swap in their own character table and a default system save through NewApp.
 * Dispose, which xUnit calls after each test on that test's own instance, puts back the table and
 * save captured when the instance was made.
 */
using System;
using data;
using java.io;
using kairo.unity.util;
using main;
using Xunit;

namespace tests
{
	public class DataTests : IDisposable
	{
		// The game's tables and system save, given back after each test.
		private readonly Character[] characters_ = AppData.GetInstance().characters_;
		private readonly Property sysSave_ = AppData.GetInstance().sysSave_;

		public void Dispose()
		{
			AppData.GetInstance().characters_ = characters_;
			AppData.GetInstance().sysSave_ = sysSave_;
		}

		// name, hometown, gender, age, money, hope, fan, head, body x6, talk, sunglasses, physique,
		// height, satisfaction max, visitor event type and args, special facility, term, exec,
		// explain, flag.
		private const string GUEST = "太郎\t1\t0\t1\t50\t10\t0\t3\t-1\t2\t3\t-1\t-1\t-1\t0\t0\t0\t10\t100\t1\t1,2\t-1\t0,3,2,5\t\t船旅の好きな人\t3";
		/// <summary>
		/// Same column order as GUEST, but with empty visitor-event args, term and exec columns.
		/// </summary>
		private const string JUDGE = "審査員\t2\t1\t2\t3000\t0\t5\t4\t5\t6\t7\t8\t9\t-1\t1\t1\t0\t12\t100\t0\t\t-1\t\t\t審査する人\t256";

		private static AppData NewApp(params Character[] characters)
		{
			AppData apdat = AppData.GetInstance();
			apdat.characters_ = characters;
			// A fresh Property built from the AppData default arrays, so the bins that NewGame
			// writes start from the defaults.
			apdat.sysSave_ = new Property(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
			return apdat;
		}

		[Fact]
		public void CharacterRowParsesBodyFlagsAndInitialFans()
		{
			Character c = new Character(0, GUEST);
			AppData apdat = NewApp(c);
			Assert.Equal("太郎", c.name_);
			// The row's body columns are -1, 2, 3, -1, -1, -1, yet body_[0] reads 3, the head
			// column's value.
			Assert.Equal(new int[] { 3, 2, 3, -1, -1, -1 }, c.body_);
			Assert.Equal(new int[] { 1, 2 }, c.visitorEventArg_);
			// Each script column becomes an array of scripts: one script here, and none for the
			// empty exec column.
			Assert.Equal(new int[] { 0, 3, 2, 5 }, c.specialTermScript_[0]);
			Assert.Empty(c.specialExecScript_);
			Assert.Equal("船旅の好きな人", c.explain_);
			// The flag column's 3 sets FLAG_INIT_FIND.
			Assert.True(c.Check(Character.FLAG_INIT_FIND));

			c.NewGame();
			// After NewGame, fan_ reads 10 even though the fan column holds 0.
			Assert.Equal(10, c.fan_);
			Assert.Equal(Character.STATE_FINDED, c.state_);
			Assert.True(c.new_);
			Assert.False(c.specialEventEnable_);
			// NewGame stores 1 for character 0 in the system save's first bin.
			Assert.Equal(1, apdat.sysSave_.bins[0][0]);

			// A found king with auto hope adds 5 to its first maximum for each found king, once.
			Character king = new Character(1, GUEST.Substring(0, GUEST.Length - 1) + "519");
			NewApp(c, king);
			king.NewGame();
			king.ChangeState(Character.STATE_FINDED);
			king.ChangeState(Character.STATE_FINDED);
			// 100 from the row plus 5 for the one found king gives 105; the second ChangeState to
			// the same state adds nothing.
			Assert.Equal(105, king.GetSatisfactionMax());
		}

		[Fact]
		public void JudgeCharacterSurvivesSaveRoundTrip()
		{
			Character c = new Character(1, JUDGE);
			NewApp(new Character(0, GUEST), c);
			c.NewGame();
			c.fan_ = 42;
			c.estimation_ = 7;
			c.lodgingCount_ = 3;
			OutputStream os = new OutputStream();
			c.Serialize(os);
			byte[] bytes = os.ToByteArray();
			// One character serializes to exactly 100 bytes.
			Assert.Equal(100, bytes.Length);

			Character back = new Character(1, JUDGE);
			// These fields are changed on the fresh copy and come back to the saved values, so
			// Deserialize overwrites them rather than keeping what the object held.
			back.hometown_ = -5;
			back.body_[3] = 0;
			back.Deserialize(new InputStream(bytes));
			Assert.Equal(42, back.fan_);
			Assert.Equal(7, back.estimation_);
			Assert.Equal(3, back.lodgingCount_);
			Assert.Equal(c.state_, back.state_);
			Assert.Equal(2, back.hometown_);
			Assert.Equal(c.body_, back.body_);
			Assert.Equal(c.height_, back.height_);
		}

		[Fact]
		public void AreaRowIsFoundAtNewGameOnlyWithFlagInit()
		{
			// The last column is the flag: 1 marks the area found at NewGame, and 0 leaves it
			// unfound.
			AreaData east = new AreaData("0\t東\t3\t東の海\t1");
			AreaData west = new AreaData("1\t西\t4\t西の海\t0");
			east.NewGame();
			west.NewGame();
			Assert.Equal(AreaData.STATE_FINDED, east.state_);
			Assert.Equal(AreaData.STATE_UNFINDED, west.state_);
			Assert.Equal("東の海", east.explain_);

			OutputStream os = new OutputStream();
			// new_ is set before saving so that the round trip shows it is kept.
			east.new_ = true;
			east.Serialize(os);
			AreaData back = new AreaData("0\t東\t3\t東の海\t1");
			back.Deserialize(new InputStream(os.ToByteArray()));
			Assert.Equal(AreaData.STATE_FINDED, back.state_);
			Assert.True(back.new_);
		}

		[Fact]
		public void BonusRowReadsArrayAndScriptColumns()
		{
			// A column holding '/' gives several arrays, so 5,2/7 becomes {5, 2} and {7}. An empty
			// column gives an empty array.
			const string ROW = "海の見える部屋\t1\t5,6\t-1\t1\t0,1\t5,2/7\t1\t\t0,3,2,5\t0,$1/10,16\t眺めが良い\t0";
			BonusData b = new BonusData(3, ROW);
			Assert.Equal(new int[] { 5, 6 }, b.facilities_);
			Assert.Equal(new int[] { 5, 2 }, b.aroundFacility_[0]);
			Assert.Equal(new int[] { 7 }, b.aroundFacility_[1]);
			Assert.Empty(b.affinity_);
			// The $1 token in a script reads as int.MinValue + 1.
			Assert.Equal(int.MinValue + 1, b.eventExec_[0][1]);
			Assert.Equal(new int[] { 10, 16 }, b.eventExec_[1]);
			Assert.Equal("眺めが良い", b.explain_);
			// Scripts are told apart by reference, so the same text gives a new array each time.
			Assert.NotSame(EventData.ReadScript("0,5"), EventData.ReadScript("0,5"));
		}

		[Fact]
		public void AffinityAndCategoryRowsParse()
		{
			AffinityData a = new AffinityData(2, "東の男性\t0\t0");
			CategoryData c = new CategoryData(4, "料理\t7\t1");
			Assert.Equal("東の男性", a.name_);
			Assert.Equal(7, c.icon_);
			// The flag column's 1 sets FLAG_SALE.
			Assert.True(c.Check(CategoryData.FLAG_SALE));
		}

		[Fact]
		public void PageViewPathIsJoinedForTheTracker()
		{
			// The path parts are joined with a slash; TrackedPages holds the recorded paths,
			// newest last.
			analytics.AnalyticsTracker.TrackPageView(false, "a", "b");
			Assert.Equal("a/b", kairo.unity.analytics.AnalyticsTracker.TrackedPages[^1]);
			analytics.AnalyticsTracker.TrackPageView(false);
			Assert.Equal("", kairo.unity.analytics.AnalyticsTracker.TrackedPages[^1]);
		}
	}
}
