/*
 * Tests that a game saved from the main menu reloads on the next start with the same bytes and
 * links, and that soft key 7 on the save screen writes the save file. Both tests drive a shared
 * static host whose Command strings stand for frames, keys and soft keys. Both delete the save
 * file and close forms in finally, so later tests start without a save.
 */
using System.IO;
using form;
using game;
using java.io;
using kairo.unity;
using kairo.unity.ui;
using main;
using Xunit;

namespace tests
{
	public class SaveTests
	{
		private static readonly Host host_ = new Host(new StringWriter());

		/// <summary>
		/// Serializes into an in-memory stream, so the saved bytes can be compared with the live
		/// state byte for byte.
		/// </summary>
		private static byte[] Serialize(AppData apdat)
		{
			OutputStream os = new OutputStream();
			apdat.Serialize(os);
			return os.ToByteArray();
		}

		// The main menu's セーブ entry opens the save-or-photo screen; the menu keeps its place.
		private static void OpenSaveOrPhoto()
		{
			host_.Command("soft 1");
			// The loop stops once a ▶ text at 11 with the same second field as the セーブ entry is
			// drawn, which means the cursor is on that entry. The 20-step cap keeps a missing
			// entry from looping forever.
			for(int i = 0; i < 20 && !Graphics.DrawnTexts.Exists(s => s.EndsWith(" セーブ") && Graphics.DrawnTexts.Contains("11 " + s.Split(' ')[1] + " ▶")); i++) {
				host_.Command("key DOWN");
			}
			host_.Command("key FIRE");
		}

		[Fact]
		public void TheMenuSavesAndTheStartContinuesTheSameRecordTablesAndShip()
		{
			host_.Command("wait 1");
			AppData apdat = EventTests.QuietNewGame();
			GameForm game = apdat.frmGame_;
			// As the ship screen's start leaves it.
			apdat.save_.ints[18] = 1;
			try {
				// Guests and the judge sent board and visit; an item is stocked, a delay waits.
				apdat.DispatchJudgement(apdat.characters_[AppData.CHARA_JUDGEMENTS]);
				apdat.cruisePlan_[1] = 1;
				// Waits, for at most 3000 frames, until save slot 45 reaches 0 before going on.
				for(int i = 0; i < 3000 && apdat.save_.ints[45] != 0; i++) { host_.Command("wait 1"); }
				host_.Command("wait 60");
				apdat.itemData_[0].stock_ = 3;
				apdat.delayEvents_.AddElement(new DelayEvent(5000, 2, 3, 18, 1, "ひまわり号\tx", new int[]{ 7 }));
				OpenSaveOrPhoto();
				Map ship = apdat.maps_[0];
				Human guest = (Human)ship.humans_[Human.TYPE_CUSTOMER].ElementAt(0);
				int home = ship.buildings_.IndexOf(guest.home_);
				long money = apdat.save_.lngs[0];
				int time = apdat.save_.ints[3];
				host_.Command("key FIRE");
				Assert.Contains(Graphics.DrawnTexts, s => s.EndsWith("ゲームを保存しました"));
				// The file on disk must equal a fresh serialization, so the save wrote the whole
				// state as it stands.
				byte[] saved = File.ReadAllBytes(AppData.GetSavePath());
				Assert.Equal(saved, Serialize(apdat));
				EventTests.CloseForms();

				// A new start finds the save.
				new Host(new StringWriter());
				Assert.NotSame(game, apdat.frmGame_);
				Assert.Equal(saved, Serialize(apdat));
				Assert.Equal(money, apdat.save_.lngs[0]);
				Assert.Equal(time, apdat.save_.ints[3]);
				Assert.Equal(3, apdat.itemData_[0].stock_);
				Assert.Equal(AppData.CHARA_JUDGEMENTS, apdat.examChara_);
				DelayEvent delay = (DelayEvent)apdat.delayEvents_.ElementAt(apdat.delayEvents_.Size() - 1);
				Assert.Equal("ひまわり号\tx", delay.args_);
				Assert.Equal(new int[]{ 7 }, delay.argi_);
				ship = apdat.maps_[0];
				Human loaded = apdat.SearchHumanId(ship, guest.id_);
				Assert.Equal(guest.x_, loaded.x_);
				// The home is matched by its index in the building list, so the loaded link must
				// point at the reloaded building at that index. The next assertion checks the
				// reverse link from that home back to the guest.
				Assert.Same(ship.buildings_.ElementAt(home), loaded.home_);
				Assert.NotEqual(-1, loaded.home_.humans_.IndexOf(loaded));
				Assert.Equal(guest.script_.Size(), loaded.script_.Size());
			} finally {
				File.Delete(AppData.GetSavePath());
				EventTests.CloseForms();
				// The loaded game form is popped and the first one put back, so the static host's
				// other tests keep driving it.
				FormManager.GetInstance().Pop(apdat.frmGame_);
				apdat.frmGame_ = game;
			}
		}

		[Fact]
		public void SoftLabelSevenSavesBeforeTheProgramEnds()
		{
			host_.Command("wait 1");
			EventTests.QuietNewGame();
			try {
				OpenSaveOrPhoto();
				host_.Command("soft 7");
				Assert.True(File.Exists(AppData.GetSavePath()));
			} finally {
				File.Delete(AppData.GetSavePath());
				EventTests.CloseForms();
			}
		}
	}
}
