/*
 * Saves the whole game to one file beside the program and loads it back. Serialize writes in a
 * fixed order with no field tags, and Deserialize reads in exactly that order, so a change to one
 * must be mirrored in the other. Fixed tables are written without their counts and rely on NewGame
 * having made them the same size. Lists and optional arrays carry a count, with -1 for a missing
 * exam log. Maps come before humans, and the humans' links to buildings and to each other are
 * resolved only after all of them are read.
 */
using System;

using data;
using game;
using kairo.unity.util;

using java.io;
using java.util;

namespace main
{
	public partial class AppData
	{
		// The save lies in the program's folder; without it a new game starts.
		public const string SAVE_FILE = "save.dat";

		public static string GetSavePath()
		{
			// AppContext.BaseDirectory is the program's own folder, so the save path does not
			// depend on the working directory.
			return System.IO.Path.Combine(System.AppContext.BaseDirectory, SAVE_FILE);
		}

		/// <summary>
		/// Writes the game to the save file.
		/// </summary>
		public void SaveGame()
		{
			// The whole game is built in memory first and written in one call, which replaces any
			// earlier save.
			OutputStream os = new OutputStream();
			Serialize(os);
			System.IO.File.WriteAllBytes(GetSavePath(), os.ToByteArray());
		}

		/// <summary>
		/// Continues the game of the save file; false when there is none.
		/// </summary>
		public bool LoadGame()
		{
			// Without a save file, the game in memory is left untouched.
			if(!System.IO.File.Exists(GetSavePath())) { return false; }
			// NewGame builds the tables and maps at their full sizes for Deserialize to overwrite,
			// since the file holds no counts for those tables.
			NewGame();
			Deserialize(new InputStream(System.IO.File.ReadAllBytes(GetSavePath())));
			return true;
		}

		/// <summary>
		/// The save records, the tables' states, the plan, the report, the exam, the delayed events
		/// and the held popups, then the maps with their buildings and humans.
		/// </summary>
		public void Serialize(OutputStream os)
		{
			save_.Serialize(os);
			sysSave_.Serialize(os);
			// These tables are written element by element without a count, so the reader relies on
			// the lengths of its own arrays.
			for(int i = 0; i < characters_.Length; ++i) { characters_[i].Serialize(os); }
			for(int i = 0; i < areaData_.Length; ++i) { areaData_[i].Serialize(os); }
			for(int i = 0; i < bonusData_.Length; ++i) { bonusData_[i].Serialize(os); }
			for(int i = 0; i < itemData_.Length; ++i) { itemData_[i].Serialize(os); }
			for(int i = 0; i < chipModels_.Length; ++i) { chipModels_[i].Serialize(os); }
			for(int i = 0; i < investData_.Length; ++i) { investData_[i].Serialize(os); }
			for(int i = 0; i < countryData_.Length; ++i) { countryData_[i].Serialize(os); }
			StreamUtil.WriteInts(os, haveChipModels_);
			StreamUtil.WriteInts(os, cruisePlan_);
			// report_ is written as longs, row by row, again without its dimensions.
			for(int i = 0; i < report_.Length; ++i) {
				for(int n = 0; n < report_[i].Length; ++n) { StreamUtil.WriteLong(os, report_[i][n]); }
			}
			StreamUtil.WriteInt(os, eventDay_);
			// The exam: the judge sent and its scores, the sections' best and latest, the log.
			StreamUtil.WriteInts(os, new int[]{ examSection_, examChara_ });
			// Five arrays are packed as one and read back by position 0 to 4 in this order.
			StreamUtil.WriteInts2(os, new int[][]{ examScore_, examMaxScore_, greatestExamRank_, greatestExamScore_, sectionCount_ });
			StreamUtil.WriteInts2(os, sectionLatestExam_);
			// A count of -1 marks a null log, as distinct from an empty log with a count of 0.
			StreamUtil.WriteInt(os, (examLog_ == null) ? -1 : examLog_.Length);
			for(int i = 0; examLog_ != null && i < examLog_.Length; ++i) {
				ExamLog log = examLog_[i];
				// A log's chip model is saved by id, or -1 for none, and read back as an index
				// into chipModels_.
				StreamUtil.WriteInts(os, new int[]{ (log.model_ == null) ? -1 : log.model_.id_, log.quality_, log.charge_, log.partner_ });
				StreamUtil.WriteInts(os, log.item_);
			}
			StreamUtil.WriteInt(os, delayEvents_.Size());
			for(int i = 0; i < delayEvents_.Size(); ++i) {
				DelayEvent delay = (DelayEvent)delayEvents_.ElementAt(i);
				StreamUtil.WriteInt(os, delay.delayId_);
				StreamUtil.WriteInt(os, delay.line_);
				StreamUtil.WriteInt(os, delay.wait_);
				StreamUtil.WriteInt(os, delay.hour_);
				StreamUtil.WriteInt(os, delay.rideChara_);
				StreamUtil.WriteString(os, delay.args_);
				StreamUtil.WriteInts(os, delay.argi_);
			}
			StreamUtil.WriteInt(os, popupMessages_.Size());
			for(int i = 0; i < popupMessages_.Size(); ++i) {
				object[] popup = (object[])popupMessages_.ElementAt(i);
				// Popups are object[] pairs of an int and a string; held popups are triples of an
				// int array, an int and a string.
				StreamUtil.WriteInt(os, (int)popup[0]);
				StreamUtil.WriteString(os, (string)popup[1]);
			}
			StreamUtil.WriteInt(os, popupScriptBuffer_.Size());
			for(int i = 0; i < popupScriptBuffer_.Size(); ++i) {
				object[] held = (object[])popupScriptBuffer_.ElementAt(i);
				StreamUtil.WriteInts(os, (int[])held[0]);
				StreamUtil.WriteInt(os, (int)held[1]);
				StreamUtil.WriteString(os, (string)held[2]);
			}
			// Maps are written before any human, so buildings exist by the time humans refer to
			// them by index.
			for(int m = 0; m < maps_.Length; ++m) { maps_[m].Serialize(os); }
			// The humans of every map, then the game's list of them by id.
			for(int m = 0; m < maps_.Length; ++m) {
				StreamUtil.WriteInt(os, maps_[m].allHumans_.Size());
				for(int i = 0; i < maps_[m].allHumans_.Size(); ++i) { ((Human)maps_[m].allHumans_.ElementAt(i)).Serialize(os); }
			}
			// The global list keeps only ids, because its humans were already written with their
			// maps.
			StreamUtil.WriteInt(os, allHumans_.Size());
			for(int i = 0; i < allHumans_.Size(); ++i) { StreamUtil.WriteInt(os, ((Human)allHumans_.ElementAt(i)).id_); }
		}

		/// <summary>
		/// Reads what Serialize wrote over a new game.
		/// </summary>
		public void Deserialize(InputStream stream)
		{
			save_.Deserialize(stream);
			sysSave_.Deserialize(stream);
			for(int i = 0; i < characters_.Length; ++i) { characters_[i].Deserialize(stream); }
			for(int i = 0; i < areaData_.Length; ++i) { areaData_[i].Deserialize(stream); }
			for(int i = 0; i < bonusData_.Length; ++i) { bonusData_[i].Deserialize(stream); }
			for(int i = 0; i < itemData_.Length; ++i) { itemData_[i].Deserialize(stream); }
			for(int i = 0; i < chipModels_.Length; ++i) { chipModels_[i].Deserialize(stream); }
			for(int i = 0; i < investData_.Length; ++i) { investData_[i].Deserialize(stream); }
			for(int i = 0; i < countryData_.Length; ++i) { countryData_[i].Deserialize(stream); }
			haveChipModels_ = StreamUtil.ReadInts(stream);
			cruisePlan_ = StreamUtil.ReadInts(stream);
			for(int i = 0; i < report_.Length; ++i) {
				for(int n = 0; n < report_[i].Length; ++n) { report_[i][n] = StreamUtil.ReadLong(stream); }
			}
			eventDay_ = StreamUtil.ReadInt(stream);
			int[] exam = StreamUtil.ReadInts(stream);
			examSection_ = exam[0];
			examChara_ = exam[1];
			int[][] scores = StreamUtil.ReadInts2(stream);
			examScore_ = scores[0];
			examMaxScore_ = scores[1];
			greatestExamRank_ = scores[2];
			greatestExamScore_ = scores[3];
			sectionCount_ = scores[4];
			sectionLatestExam_ = StreamUtil.ReadInts2(stream);
			int logs = StreamUtil.ReadInt(stream);
			// A count of -1 restores a null examLog_, and the loop then runs zero times.
			examLog_ = (logs == -1) ? null : new ExamLog[logs];
			for(int i = 0; i < logs; ++i) {
				int[] v = StreamUtil.ReadInts(stream);
				examLog_[i] = new ExamLog();
				examLog_[i].model_ = (v[0] == -1) ? null : chipModels_[v[0]];
				examLog_[i].quality_ = v[1];
				examLog_[i].charge_ = v[2];
				examLog_[i].partner_ = v[3];
				examLog_[i].item_ = StreamUtil.ReadInts(stream);
			}
			// Lists are emptied before reading, so the loaded entries replace any that are already
			// there.
			delayEvents_.RemoveAllElements();
			for(int i = StreamUtil.ReadInt(stream); i > 0; --i) {
				DelayEvent delay = new DelayEvent();
				delay.delayId_ = StreamUtil.ReadInt(stream);
				delay.line_ = StreamUtil.ReadInt(stream);
				delay.wait_ = StreamUtil.ReadInt(stream);
				delay.hour_ = StreamUtil.ReadInt(stream);
				delay.rideChara_ = StreamUtil.ReadInt(stream);
				delay.args_ = StreamUtil.ReadString(stream);
				delay.argi_ = StreamUtil.ReadInts(stream);
				delayEvents_.AddElement(delay);
			}
			popupMessages_.RemoveAllElements();
			for(int i = StreamUtil.ReadInt(stream); i > 0; --i) {
				popupMessages_.AddElement(new object[]{ StreamUtil.ReadInt(stream), StreamUtil.ReadString(stream) });
			}
			popupScriptBuffer_.RemoveAllElements();
			for(int i = StreamUtil.ReadInt(stream); i > 0; --i) {
				// C# evaluates array initializer elements left to right, so the three reads happen
				// in the order they were written.
				popupScriptBuffer_.AddElement(new object[]{ StreamUtil.ReadInts(stream), StreamUtil.ReadInt(stream), StreamUtil.ReadString(stream) });
			}
			for(int m = 0; m < maps_.Length; ++m) { maps_[m].Deserialize(stream); }
			Vector humans = new Vector();
			for(int m = 0; m < maps_.Length; ++m) {
				for(int i = StreamUtil.ReadInt(stream); i > 0; --i) {
					// Each human is made for its map and added both to the map's allHumans_ and to
					// the list for its type_.
					Human human = new Human(maps_[m]);
					human.Deserialize(stream);
					maps_[m].allHumans_.AddElement(human);
					maps_[m].humans_[human.type_].AddElement(human);
					humans.AddElement(human);
				}
			}
			allHumans_.RemoveAllElements();
			// Each saved id is matched against every human just read, so the global list gets them
			// back in the saved order.
			for(int i = StreamUtil.ReadInt(stream); i > 0; --i) {
				int id = StreamUtil.ReadInt(stream);
				for(int n = 0; n < humans.Size(); ++n) {
					if(((Human)humans.ElementAt(n)).id_ == id) { allHumans_.AddElement(humans.ElementAt(n)); }
				}
			}
			// Links are resolved only now, when the humans of all maps exist, so a reference to a
			// human on a later map is found.
			for(int i = 0; i < humans.Size(); ++i) { ((Human)humans.ElementAt(i)).ResolveDeserialize(); }
		}

		/// <summary>
		/// A list of int arrays (scripts, tasks, records) as its count and the arrays.
		/// </summary>
		public static void WriteIntVector(OutputStream os, Vector v)
		{
			// The count comes first, and a count of 0 reads back as an empty Vector.
			StreamUtil.WriteInt(os, v.Size());
			for(int i = 0; i < v.Size(); ++i) { StreamUtil.WriteInts(os, (int[])v.ElementAt(i)); }
		}

		public static Vector ReadIntVector(InputStream stream)
		{
			Vector v = new Vector();
			for(int i = StreamUtil.ReadInt(stream); i > 0; --i) { v.AddElement(StreamUtil.ReadInts(stream)); }
			return v;
		}
	}
}
