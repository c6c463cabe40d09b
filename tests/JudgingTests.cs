using data;
using form;
using game;
using kairo.unity.ui;
using main;
using Xunit;
using static tests.ShipScreenTests;

namespace tests
{
	public class JudgingTests
	{
		private static string Open(int type, params string[] commands)
		{
			AppData apdat = AppData.GetInstance();
			FormManager.GetInstance().Push(apdat.frmGame_, new SubForm(type));
			return Run(commands);
		}

		[Fact]
		public void ATheatreWithBenchesAroundFindsTheMagicShowAndTheDictionariesMarkItNewUntilSeen()
		{
			Run("wait 1");
			AppData apdat = AppData.GetInstance();
			apdat.NewGame();
			Map ship = apdat.maps_[0];
			ship.Build(apdat.chipModels_[138], 2, 5, 5);
			Assert.Equal(1, ship.FindBonus().Size());
			Assert.Equal(ItemData.STATE_FINDED, apdat.itemData_[12].state_);
			Assert.Equal(1, apdat.sysSave_.bins[7][12]);

			string shown = Open(SubForm.TYPE_THEATER_DICTIONARY, "wait 1", "screen");
			Assert.Contains(" ラインダンス", shown);
			Assert.Contains(" 最初から設定", shown);
			shown = Run("key RIGHT", "screen");
			Assert.Contains(" マジックショー", shown);
			Assert.Contains(" 展望ベンチ", shown);
			Assert.Contains(" 2個", shown);
			Run("soft 3");
			Assert.Equal(2, apdat.sysSave_.bins[7][12]);

			BonusData bonus = apdat.bonusData_[3];
			shown = Open(SubForm.TYPE_DICTIONARY, "key RIGHT", "screen");
			Assert.Contains(" 2/2", shown);
			Assert.Contains(" シアター", shown);
			Assert.True(bonus.new_);
			Run("soft 3");
			Assert.False(bonus.new_);
			apdat.NewGame();
		}
	}
}
