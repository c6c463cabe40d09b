/*
 * Runs the game's scripted commands and condition checks, and queues and draws short visual
 * effects. A script is a jagged int array: each row starts with a command code and its operands,
 * and the row-walking ExecuteScript hands each row to the single-row ExecuteScript. Walking stops
 * when a row yields a form or a command-5 delay row comes up; a DelayEvent then records the
 * script's numeric id from GetDelayId and the next row, and GetDelayScript maps that id back to
 * the array. CheckTermScript tests condition rows against save data and game tables. The AddEffect
 * methods append int records to effect_, which DrawEffect (map space) and DrawEffect2 (screen
 * space) read by type.
 */
using kairo.common.cfg;
using kairo.unity.graph;
using kairo.unity.ui;
using kairo.unity.util;
using data;
using form;
using game;
using surface;
using java.lang;
using java.util;
namespace main
{
	public partial class AppData
	{
		/// <summary>
		/// Walks rows from index line and returns the first form that interrupts the walk. If no
		/// row interrupts it, the result of the last row is returned.
		/// </summary>
		public global::form.SubForm ExecuteScript(int[][] script, bool popup, string args, int[] argi, int line)
		{
			if (script == null)
			{
				return null;
			}
			if (args == null)
			{
				// A null string argument falls back to save_.strs[0].
				args = save_.strs[0];
			}
			// The arguments are kept in fields, and each row receives the fields rather than the
			// parameters. Changes a row makes to them, such as those by command 34, therefore
			// reach the rows after it.
			scriptArgStrings_ = args;
			scriptArgInts_ = argi;
			SubForm form = null;
			DelayEvent delayEvent = null;
			for (int i = line; i < script.Length; i++)
			{
				int[] scr = script[i];
				int command = scr[0];
				// Command 5 is the delay row, handled after this block.
				if (command != 5)
				{
					// While popup messages are queued, some rows go to AddPopupScriptBuffer
					// instead of running. These are commands 15 and 13, command 18 unless scr[2]
					// is 1, and command 6 for a non-dancer item unless scr[3] is nonzero. The loop
					// then moves on to the next row.
					if (this.popupMessages_.Size() > 0)
					{
						if (command == 15 || (command == 6 && this.itemData_[scr[1]].category_ != CategoryData.ID_DANCER && (scr.Length <= 3 || scr[3] == 0)) || (command == 18 && (scr.Length <= 2 || scr[2] != 1)) || command == 13)
						{
							AddPopupScriptBuffer(scr, -1, null);
							continue;
						}
					}
					// The owning script is passed so that the row can work out its own delay id.
					form = ExecuteScript(scr, popup, scriptArgStrings_, scriptArgInts_, script);
					// A form raised by the last row is returned without a DelayEvent, since no
					// rows remain after it.
					if (form != null && i + 1 < script.Length)
					{
						// The form carries the script's delay id and the next row index i + 1,
						// together with save_.ints[8] and the current arguments, so the remaining
						// rows stay tied to it.
						form.delayEvent_ = new DelayEvent(GetDelayId(script), i + 1, 0, -1, save_.ints[8], scriptArgStrings_, scriptArgInts_);
						return form;
					}
					continue;
				}
				// A delay row passes scr[1] as the event's third value and, if present, scr[2] as
				// hour_. It then queues the event in delayEvents_ and stops. The walk returns with
				// no form, because any earlier form would already have returned.
				delayEvent = new DelayEvent(GetDelayId(script), i + 1, scr[1], -1, save_.ints[8], scriptArgStrings_, scriptArgInts_);
				if (2 < scr.Length)
				{
					delayEvent.hour_ = scr[2];
				}
				this.delayEvents_.AddElement(delayEvent);
				return form;
			}
			return form;
		}
		/// <summary>
		/// Use this overload when the row has no owning script; the investigation check in command
		/// 12 then never matches.
		/// </summary>
		public SubForm ExecuteScript(int[] scr, bool popup, string args, int[] argi)
		{
			return ExecuteScript(scr, popup, args, argi, null);
		}
		/// <summary>
		/// Runs one row. Operands that reference arguments are resolved first, then the switch acts
		/// on the command code and returns any form it created.
		/// </summary>
		public SubForm ExecuteScript(int[] scr, bool popup, string args, int[] argi, int[][] script)
		{
			if (scr == null || scr.Length == 0)
			{
				return null;
			}
			SubForm subForm = null;
			int command = scr[0];
			// The row is copied so that argument substitution never writes into the shared script
			// data.
			int[] resolved = new int[scr.Length];
			JSystem.Arraycopy(scr, 0, resolved, 0, resolved.Length);
			for (int i = 1; i < resolved.Length; i++)
			{
				// Operand values within 99 of int.MinValue are references into argi. For example,
				// int.MinValue + 3 gives argIndex 3 and is replaced by argi[3].
				if (resolved[i] <= -2147483549)
				{
					int argIndex = resolved[i] - int.MinValue;
					// These debug dialogs only report the problem; the lookup below still runs
					// afterwards.
					if (Config.DEBUG)
					{
						if (argi == null)
						{
							Dialog dialog = new Dialog(0, "ｴﾗｰ");
							dialog.SetText("スクリプトの実行に失敗しました。整数引数への参照が null です。");
							dialog.Show();
						}
						else if (argi.Length <= argIndex)
						{
							Dialog dialog = new Dialog(0, "ｴﾗｰ");
							dialog.SetText("スクリプトの実行に失敗しました。整数引数への参照番号が範囲外です。" + argIndex + "/" + argi.Length);
							dialog.Show();
						}
					}
					resolved[i] = argi[argIndex];
				}
			}
			scr = resolved;
			switch (command)
			{
			// Money change. A negative scr[1] is reported as kind 1 and subtracted by its size, so
			// {0, -500} gives AddReport(1, 6, 500) and then SubMoney(500). A scr[2] of 1 switches
			// the report type from 6 to 5.
			case 0:
			{
				int reportType = 6;
				if (2 < scr.Length && scr[2] == 1)
				{
					reportType = 5;
				}
				if (scr[1] < 0)
				{
					AddReport(1, reportType, -scr[1]);
				}
				else
				{
					AddReport(0, reportType, scr[1]);
				}
				if (scr[1] < 0)
				{
					SubMoney(-scr[1]);
				}
				else
				{
					AddMoney(scr[1]);
				}
				break;
			}
			case 1:
				subForm = ExecEvent(scr[1], args, argi);
				break;
			case 2:
				// Any operands after scr[1] are indexes into EventData.stringTable_. Each one is
				// filled in from args and joined with tabs, and the joined text replaces args. For
				// example, {2, 7, 3, 4} passes table[3] + "\t" + table[4] to talk form 7.
				if (scr.Length > 2)
				{
					string str = string.Empty;
					for (int j = 2; j < scr.Length; j++)
					{
						if (j != 2)
						{
							str += "\t";
						}
						str += StringUtil.Replace(EventData.stringTable_[scr[j]], args);
					}
					args = str;
				}
				subForm = SubForm.MakeTalkForm(scr[1], args);
				Push(subForm);
				break;
			// Special talk: operands from index 1 are joined the same way. The talk text is chosen
			// by the owning script's delay-id block, and the index is delayId % 1000, so id 4012
			// uses investData_[12].investTalkText_. When no block matches, nothing is pushed.
			case 37:
				if (scr.Length > 1)
				{
					string str = string.Empty;
					for (int j = 1; j < scr.Length; j++)
					{
						if (j != 1)
						{
							str += "\t";
						}
						str += StringUtil.Replace(EventData.stringTable_[scr[j]], args);
					}
					args = str;
				}
				int delayId = GetDelayId(script);
				int dataIndex = delayId % 1000;
				string talkText = null;
				if (3000 <= delayId && delayId < 4000)
				{
					talkText = this.investData_[dataIndex].findTalkText_;
				}
				if (4000 <= delayId && delayId < 5000)
				{
					talkText = this.investData_[dataIndex].investTalkText_;
				}
				if (5000 <= delayId && delayId < 6000)
				{
					talkText = this.investData_[dataIndex].finishTalkText_;
				}
				if (6000 <= delayId && delayId < 7000)
				{
					talkText = this.investData_[dataIndex].successTalkText_;
				}
				if (7000 <= delayId && delayId < 8000)
				{
					talkText = this.investData_[dataIndex].failureTalkText_;
				}
				if (7000 <= delayId && delayId < 8000)
				{
					talkText = this.investData_[dataIndex].failureTalkText_;
				}
				if (9000 <= delayId && delayId < 10000)
				{
					talkText = this.excursionEventData_[dataIndex].eventTalkText_;
				}
				if (talkText == null)
				{
					if (Config.PRINT)
					{
						kairo.unity.util.Log.Info("特殊会話の実行に失敗:" + delayId + " が見つからない", null);
					}
				}
				else
				{
					subForm = SubForm.MakeTalkForm(talkText, args);
					Push(subForm);
				}
				break;
			case 3:
				// The fixed notice dialog is pushed before the news form.
				Push(SubForm.MakeDialog(MyFormBase.LT("ｸﾙｰｽﾞｴｸｽﾌﾟﾚｽ最新号\nが発行されました")));
				subForm = SubForm.MakeNews(scr[1], args);
				Push(subForm);
				break;
			// Event message: operands after scr[1] are joined as in command 2, and the message is
			// taken from eventMsgs_[scr[1]].
			case 4:
				if (scr.Length > 2)
				{
					string str = string.Empty;
					for (int j = 2; j < scr.Length; j++)
					{
						if (j != 2)
						{
							str += "\t";
						}
						str += StringUtil.Replace(EventData.stringTable_[scr[j]], args);
					}
					args = str;
				}
				subForm = SubForm.MakeEvent(eventMsgs_[scr[1]], args);
				Push(subForm);
				break;
			// Item gain: count is scr[2], or 1 if it is absent. A build-category item adds count
			// to the chip-model count named by operand 1 of row 0 of its purchase script. Other
			// items gain stock and are marked found.
			case 6:
			{
				int count = 1;
				if (2 < scr.Length)
				{
					count = scr[2];
				}
				if (this.itemData_[scr[1]].category_ == CategoryData.ID_BUILD)
				{
					int[][] purchaseScript = this.itemData_[scr[1]].purchaseScript_;
					this.haveChipModels_[purchaseScript[0][1]] += count;
				}
				else
				{
					// An item whose specialSettingFacility_ equals 138 is only marked found. The
					// break skips both the stock increase and the notice below.
					if (this.itemData_[scr[1]].specialSettingFacility_ == 138)
					{
						if (this.itemData_[scr[1]].state_ == ItemData.STATE_UNFINDED)
						{
							this.itemData_[scr[1]].ChangeState(ItemData.STATE_FINDED);
						}
						break;
					}
					this.itemData_[scr[1]].stock_ += count;
					if (this.itemData_[scr[1]].state_ == ItemData.STATE_UNFINDED)
					{
						this.itemData_[scr[1]].ChangeState(ItemData.STATE_FINDED);
					}
				}
				// A scr[3] of 1 runs event 179 with the name and count joined by a tab. Otherwise
				// a popup message is added, but only when popup is set.
				if (3 < scr.Length && scr[3] == 1)
				{
					ExecEvent(179, this.itemData_[scr[1]].name_ + "\t" + JString.ValueOf(count), null);
				}
				else if (popup)
				{
					AddPopupMessage(2, MyFormBase.LT("『<co=000080><0></co>』を<1>個入手", this.itemData_[scr[1]].name_ + "\t" + count));
				}
				break;
			}
			case 7:
				break;
			// Chip model gain: adds scr[3], or 1 if it is absent.
			case 8:
			{
				if (3 < scr.Length)
				{
					this.haveChipModels_[scr[1]] += scr[3];
				}
				else
				{
					this.haveChipModels_[scr[1]]++;
				}
				// A scr[2] of 2 always shows form 17 with the gained count. An absent scr[2] or a
				// value of 1 shows it only for a model that is still locked. Any other value shows
				// nothing.
				if (2 < scr.Length && scr[2] == 2)
				{
					ChipModel chipModel = this.chipModels_[scr[1]];
					subForm = new SubForm(17);
					subForm.chipModel_ = chipModel;
					subForm.arg1_ = 1;
					subForm.arg2_ = (3 < scr.Length) ? scr[3] : 1;
					Push(subForm);
				}
				else if (scr.Length <= 2 || scr[2] == 1)
				{
					// The lock test must run before the unlock below; unlocking first would
					// suppress this form.
					if (this.chipModels_[scr[1]].state_ == ChipModel.STATE_LOCK)
					{
						ChipModel chipModel = this.chipModels_[scr[1]];
						subForm = new SubForm(17);
						subForm.chipModel_ = chipModel;
						Push(subForm);
					}
				}
				this.chipModels_[scr[1]].ChangeState(ChipModel.STATE_UNLOCK);
				// An exchange-type model runs event 190 once, guarded by CheckAlreadyEvent.
				if (!CheckAlreadyEvent(190) && this.chipModels_[scr[1]].type_ == ChipModel.TYPE_EXCHANGE)
				{
					ExecEvent(190, this.chipModels_[scr[1]].name_, null);
				}
				break;
			}
			case 9:
				subForm = SubForm.MakeWait(scr[1]);
				Push(subForm);
				break;
			case 10:
				// Commands 10 and 11 set and clear the bits of scr[1] in save_.ints[6].
				this.save_.ints[6] |= scr[1];
				break;
			case 11:
				this.save_.ints[6] = BitUtil.Off(this.save_.ints[6], scr[1]);
				break;
			// Characters: every listed id that is still unfound is collected first and marked
			// found afterwards. noticeOff ends up as the FLAG_UNIQUE result of the last listed id
			// only.
			case 12:
			{
				bool noticeOff = false;
				Vector newCharacters = new Vector();
				for (int i = 1; i < scr.Length; i++)
				{
					noticeOff = this.characters_[scr[i]].Check(Character.FLAG_UNIQUE);
					if (this.characters_[scr[i]].state_ == Character.STATE_UNFINDED)
					{
						newCharacters.AddElement(new JInteger(scr[i]));
					}
				}
				for (int k = 0; k < newCharacters.Size(); k++)
				{
					int characterId = ((JInteger)newCharacters.ElementAt(k)).IntValue();
					this.characters_[characterId].ChangeState(Character.STATE_FINDED);
				}
				if (newCharacters.Size() > 0 && !noticeOff)
				{
					subForm = new SubForm(29);
					subForm.list1_ = new int[newCharacters.Size()];
					for (int l = 0; l < subForm.list1_.Length; l++)
					{
						subForm.list1_[l] = ((JInteger)newCharacters.ElementAt(l)).IntValue();
					}
					// Form 29 gets arg1_ = 1 when the owning script is, by reference, the
					// successScript_ of a type-1 investData_ entry.
					bool fromInvest = false;
					if (script != null)
					{
						for (int m = 0; m < this.investData_.Length && !fromInvest; m++)
						{
							if (this.investData_[m].type_ == 1)
							{
								if (this.investData_[m].successScript_ == script)
								{
									fromInvest = true;
								}
							}
						}
					}
					if (fromInvest)
					{
						subForm.arg1_ = 1;
					}
					Push(subForm);
				}
				break;
			}
			case 15:
				// The sale count is adjusted only when it is not -1.
				if (2 < scr.Length && this.itemData_[scr[1]].saleNum_ != -1)
				{
					this.itemData_[scr[1]].saleNum_ += scr[2];
				}
				if (this.itemData_[scr[1]].state_ == ItemData.STATE_UNFINDED)
				{
					SetFindItem(scr[1], popup);
				}
				break;
			case 17:
				break;
			case 18:
				// A scr[2] of 1 suppresses the popup.
				SetFindInvest(scr[1], popup && !(2 < scr.Length && scr[2] == 1));
				break;
			// Chooses found normal customers by the selector scr[1]. Below 1000 it is a character
			// id; from 1000 to 3999 it matches gender scr[1] % 1000, so 2001 means gender 1; from
			// 4000 to 4999 it matches GetMoney(); 5000 and above matches nobody.
			case 23:
			case 24:
			{
				Vector targets = new Vector();
				for (int n = 0; n < this.characters_.Length; n++)
				{
					Character character = this.characters_[n];
					if (!character.CheckNormalCustomer())
					{
						continue;
					}
					if (character.state_ == Character.STATE_UNFINDED)
					{
						continue;
					}
					if (scr[1] < 1000)
					{
						if (character.id_ == scr[1] % 1000)
						{
							targets.AddElement(character);
						}
					}
					else if (scr[1] < 4000)
					{
						if (character.gender_ == scr[1] % 1000)
						{
							targets.AddElement(character);
						}
					}
					else
					{
						if (scr[1] >= 5000)
						{
							continue;
						}
						if (character.GetMoney() == scr[1] % 1000)
						{
							targets.AddElement(character);
						}
					}
				}
				for (int k = 0; k < targets.Size(); k++)
				{
					Character target = (Character)targets.ElementAt(k);
					if (command == 23)
					{
						// Command 23 adds scr[2] to fan_ through ClampMax with POPULARITY_MAX.
						target.fan_ = ClampMax(target.fan_ + scr[2], Character.POPULARITY_MAX);
					}
				}
				break;
			}
			// Commands 25, 26, 30 and 31 add scr[1] to a save counter. Command 26 also resets
			// save_.ints[25].
			case 25:
				this.save_.ints[23] += scr[1];
				break;
			case 26:
				this.save_.ints[24] += scr[1];
				this.save_.ints[25] = 0;
				break;
			// Appends one entry per operand to the comma list in save_.strs[1]: "0&id" for command
			// 27 and "1&id" for command 28. A comma is added only when the list is non-empty, so
			// an empty list with {27, 5, 6} becomes "0&5,0&6".
			case 27:
			case 28:
				for (int k = 1; k < scr.Length; k++)
				{
					if (StringEx.Length(this.save_.strs[1]) > 0)
					{
						this.save_.strs[1] += ",";
					}
					if (command == 27)
					{
						this.save_.strs[1] += "0&" + scr[k];
					}
					else
					{
						this.save_.strs[1] += "1&" + scr[k];
					}
				}
				break;
			case 29:
			{
				ChipModel model = this.chipModels_[scr[1]];
				// scr[2] selects the field: 0 for extraCharge_ and 1 for extraQuality_. The result
				// is passed through ClampMin with 0, and other selector values change nothing.
				if (scr[2] == 0)
				{
					model.extraCharge_ = ClampMin(model.extraCharge_ + scr[3], 0);
				}
				else if (scr[2] == 1)
				{
					model.extraQuality_ = ClampMin(model.extraQuality_ + scr[3], 0);
				}
				break;
			}
			case 30:
				this.save_.ints[34] += scr[1];
				break;
			case 31:
				this.save_.ints[35] += scr[1];
				break;
			case 32:
				// save_.ints[74] takes scr[2], or 0 when it is absent.
				this.save_.ints[55] = scr[1];
				this.save_.ints[74] = 0;
				if (2 < scr.Length)
				{
					this.save_.ints[74] = scr[2];
				}
				break;
			case 33:
			{
				// Grows cruisePlan_ by one. The incremented save_.ints[67] becomes the new length,
				// the old entries are copied, and new slots hold -1. Arraycopy throws if the old
				// plan is longer than the new length.
				this.save_.ints[67]++;
				int[] plan = new int[this.save_.ints[67]];
				for (int k = 0; k < plan.Length; k++)
				{
					plan[k] = -1;
				}
				JSystem.Arraycopy(this.cruisePlan_, 0, plan, 0, this.cruisePlan_.Length);
				this.cruisePlan_ = plan;
				break;
			}
			case 34:
			{
				int money = 10000;
				money = money / 100 * 100;
				// Appends the formatted amount to the shared string arguments and replaces the
				// integer arguments with it. Later rows can then reference the amount as argument
				// 0, which is int.MinValue.
				if (StringEx.Length(this.scriptArgStrings_) > 0)
				{
					this.scriptArgStrings_ += "\t";
				}
				this.scriptArgStrings_ += MyFormBase.YEN(money);
				this.scriptArgInts_ = new int[]
				{
					money
				};
				break;
			}
			case 35:
				// The form comes from DiplomaticRelations; this case calls no Push itself.
				subForm = DiplomaticRelations(this.countryData_[scr[1]]);
				break;
			case 36:
				subForm = new SubForm(SubForm.TYPE_INDUSTRY_RESULT);
				subForm.invest_ = this.investData_[scr[1]];
				Push(subForm);
				break;
			case 38:
				if (scr[1] == 0)
				{
					Character character = this.characters_[save_.ints[8]];
					int unknownCount = 0;
					for (int k = 0; k < this.countryData_.Length; k++)
					{
						CountryData countryData = this.countryData_[k];
						if (countryData.state_ != CountryData.STATE_OPEN)
						{
							// Counts countries that are not open and whose relation with the
							// current character's hometown is below 10. Any such country opens the
							// relations screen and event 217. Otherwise events 218 to 220 run, one
							// per call, in order.
							if (this.countryData_[character.hometown_].diplomaticRelations_[k] < 10)
							{
								unknownCount++;
							}
						}
					}
					if (unknownCount > 0)
					{
						DiplomaticRelations(this.countryData_[character.hometown_]);
						ExecEvent(217, null, null);
					}
					else if (!CheckAlreadyEvent(218))
					{
						ExecEvent(218, null, null);
					}
					else if (!CheckAlreadyEvent(219))
					{
						ExecEvent(219, null, null);
					}
					else if (!CheckAlreadyEvent(220))
					{
						ExecEvent(220, null, null);
					}
				}
				else if (scr[1] == 1)
				{
					// Subcommand 1 opens the last country and shows the relations form on that
					// index.
					subForm = new SubForm(SubForm.TYPE_DIPLOMATIC_RELATIONS);
					this.countryData_[this.countryData_.Length - 1].ChangeState(CountryData.STATE_OPEN);
					subForm.arg1_ = this.countryData_.Length - 1;
					subForm.arg2_ = 1;
					Push(subForm);
				}
				else if (scr[1] == 2)
				{
					// Subcommand 2 sets bit 16 of save_.ints[6], as command 10 would; subcommand 3
					// counts up save_.ints[80].
					this.save_.ints[6] |= 16;
				}
				else if (scr[1] == 3)
				{
					this.save_.ints[80]++;
				}
				break;
			}
			return subForm;
		}

		/// <summary>
		/// True only if every row passes. It stops at the first failure, and an empty array gives
		/// true.
		/// </summary>
		public bool CheckTermScript(int[][] terms)
		{
			bool result = true;
			for (int i = 0; i < terms.Length; i++)
			{
				result = CheckTermScript(terms[i]);
				if (!result)
				{
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// terms[0] == 1 negates the result, and terms[1] is the kind. Kinds that read index++ use
		/// one operand; whatever follows is an inclusive minimum and an optional maximum for value.
		/// For example, {0, 3, 5, 10} passes when save_.ints[0] + 1 is between 5 and 10.
		/// </summary>
		public bool CheckTermScript(int[] terms)
		{
			long value = 0L;
			Character character;
			int kind = terms[1];
			int index = 2;
			bool result = true;
			switch (kind)
			{
			case 0:
				// Kind 0 fails before negation, so with terms[0] == 1 it always passes.
				result = false;
				break;
			case 1:
				value = this.save_.lngs[0];
				break;
			case 2:
				result = CheckAlreadyEvent(terms[index++]);
				break;
			case 3:
				// Kinds 3 to 5 add one to the stored counter. Kind 6 divides save_.ints[3] by 3600
				// and then adds one.
				value = this.save_.ints[0] + 1L;
				break;
			case 4:
				value = this.save_.ints[1] + 1L;
				break;
			case 5:
				value = this.save_.ints[2] + 1L;
				break;
			case 6:
				value = this.save_.ints[3] / 3600 + 1;
				break;
			case 7:
				result = (this.itemData_[terms[index++]].state_ == ItemData.STATE_FINDED);
				break;
			case 8:
				result = (this.chipModels_[terms[index++]].state_ == ChipModel.STATE_UNLOCK);
				break;
			case 9:
				value = 12L;
				break;
			case 10:
				break;
			case 11:
				result = (this.investData_[terms[index++]].state_ == InvestData.STATE_DONE);
				break;
			case 12:
			{
				for (int i = 0; i < this.characters_.Length; i++)
				{
					character = this.characters_[i];
					value += character.fan_;
				}
				break;
			}
			case 13:
				character = this.characters_[terms[index++]];
				value += character.fan_;
				break;
			case 14:
				character = this.characters_[terms[index++]];
				value += character.fan_;
				break;
			case 15:
				value = 0L;
				break;
			case 16:
				break;
			case 18:
				character = this.characters_[terms[index++]];
				value = character.lodgingCount_;
				break;
			case 19:
				value = this.chipModels_[terms[index++]].useNum_;
				break;
			case 22:
			{
				// When a range operand follows the item id, buyNum_ is range-checked, so {0, 22,
				// 4, 3} needs at least 3. Otherwise any purchase passes.
				int buyNum = this.itemData_[terms[index++]].buyNum_;
				if (index < terms.Length)
				{
					value = buyNum;
				}
				else
				{
					result = (buyNum > 0);
				}
				break;
			}
			case 23:
				result = (this.characters_[terms[index++]].state_ == Character.STATE_FINDED);
				break;
			case 25:
				break;
			case 26:
				break;
			case 27:
				value = this.scriptArgMapChip_.GetModel().itemUseNum_[terms[index++]];
				break;
			case 30:
			{
				// Below 1000, the target is a character id whose fan_ counts only if that
				// character is found. From 1000 to 3999, it sums found normal customers of gender
				// target % 1000. Targets of 4000 and above leave value at 0.
				int target = terms[index++];
				if (1000 > target)
				{
					character = this.characters_[target];
					if (character.state_ == Character.STATE_FINDED)
					{
						value = character.fan_;
					}
				}
				else
				{
					int gender = target % 1000;
					for (int j = 0; j < this.characters_.Length; j++)
					{
						character = this.characters_[j];
						if (character.CheckNormalCustomer() && character.state_ != Character.STATE_UNFINDED)
						{
							if (target < 4000)
							{
								if (character.gender_ == gender)
								{
									value += character.fan_;
								}
							}
						}
					}
				}
				break;
			}
			case 31:
				value = GetShipPopularity();
				break;
			case 32:
				if (Config.DEBUG)
				{
					kairo.unity.util.Log.Info("この機能は使えないよ", null);
				}
				// Kinds 32 and 33 return false directly when their argument field is -1, skipping
				// the negation.
				if (this.scriptArgVisitMoney_ == -1)
				{
					return false;
				}
				value = this.scriptArgVisitMoney_;
				break;
			case 33:
				if (this.scriptArgVisitSatisfaction_ == -1)
				{
					return false;
				}
				value = this.scriptArgVisitSatisfaction_;
				break;
			case 34:
				value = this.maps_[0].modelTable_[terms[index++]].Size();
				break;
			case 35:
				// Passes when Random(100) is below the operand, so an operand of 30 passes on
				// draws under 30.
				result = (Random(100) < terms[index++]);
				break;
			case 36:
				value = this.scriptArgEstimation_;
				break;
			case 37:
				value = this.save_.ints[54];
				break;
			case 38:
				result = (this.countryData_[terms[index++]].state_ == CountryData.STATE_OPEN);
				break;
			case 39:
				value = this.countryData_[terms[index++]].GetFans();
				break;
			case 40:
			{
				// Sums fan_ of found people in open countries whose area_ is the area's id_.
				AreaData areaData = this.areaData_[terms[index++]];
				for (int k = 0; k < this.countryData_.Length; k++)
				{
					CountryData countryData = this.countryData_[k];
					if (countryData.area_ == areaData.id_ && countryData.state_ == CountryData.STATE_OPEN)
					{
						for (int l = 0; l < countryData.people_.Length; l++)
						{
							Character person = this.characters_[countryData.people_[l]];
							if (person.state_ == Character.STATE_FINDED)
							{
								value += person.fan_;
							}
						}
					}
				}
				break;
			}
			case 41:
				for (int m = 0; m < this.characters_.Length; m++)
				{
					Character member = this.characters_[m];
					if (member.state_ == Character.STATE_FINDED)
					{
						value += member.fan_;
					}
				}
				break;
			case 42:
				for (int n = 0; n < this.countryData_.Length; n++)
				{
					if (this.countryData_[n].state_ == CountryData.STATE_OPEN)
					{
						value++;
					}
				}
				break;
			case 43:
				// An operand of 0 passes only if every greatestExamRank_ entry reaches
				// EXAM_RANK_PARAM.Length - 1. Because index is not advanced, the 0 is then read
				// again as the range minimum against value 0, which passes.
				if (terms[index] == 0)
				{
					result = true;
					for (int k = 0; k < this.greatestExamRank_.Length; k++)
					{
						if (EXAM_RANK_PARAM.Length - 1 > this.greatestExamRank_[k])
						{
							result = false;
						}
					}
				}
				break;
			}
			// The range applies only while the result is still true. A result that is already
			// false stays false.
			if (result && index < terms.Length)
			{
				if (terms[index] <= value)
				{
					result = (terms.Length <= index + 1 || !(value > terms[index + 1]));
				}
				else
				{
					result = false;
				}
			}
			// Negation is applied after the range check.
			if (terms[0] == 1)
			{
				result = !result;
			}
			if (!result)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Finds a script by reference in fixed 1000-wide blocks and returns the first match. For
		/// example, investData_[12].successScript_ gives 6012; no match gives -1. Ids map back
		/// through GetDelayScript only while each table has fewer than 1000 entries.
		/// </summary>
		public int GetDelayId(int[][] script)
		{
			for (int i = 0; i < this.eventData_.Length; i++)
			{
				if (this.eventData_[i] != null)
				{
					if (script == this.eventData_[i].execsScript_)
					{
						return i;
					}
				}
			}
			for (int j = 0; j < this.itemData_.Length; j++)
			{
				if (this.itemData_[j] != null)
				{
					if (script == this.itemData_[j].execsScript_)
					{
						return 1000 + j;
					}
					if (script == this.itemData_[j].purchaseScript_)
					{
						return 2000 + j;
					}
				}
			}
			for (int k = 0; k < this.investData_.Length; k++)
			{
				if (this.investData_[k] != null)
				{
					if (script == this.investData_[k].findScript_)
					{
						return 3000 + k;
					}
					if (script == this.investData_[k].investScript_)
					{
						return 4000 + k;
					}
					if (script == this.investData_[k].finishScript_)
					{
						return 5000 + k;
					}
					if (script == this.investData_[k].successScript_)
					{
						return 6000 + k;
					}
					if (script == this.investData_[k].failureScript_)
					{
						return 7000 + k;
					}
				}
			}
			for (int l = 0; l < this.characters_.Length; l++)
			{
				if (script == this.characters_[l].specialExecScript_)
				{
					return 8000 + l;
				}
			}
			for (int m = 0; m < this.excursionEventData_.Length; m++)
			{
				if (script == this.excursionEventData_[m].execsScript_)
				{
					return 9000 + m;
				}
			}
			for (int n = 0; n < this.countryData_.Length; n++)
			{
				if (script == this.countryData_[n].portInEvent_)
				{
					return 10000 + n;
				}
			}
			for (int rankIndex = 0; rankIndex < this.rankData_.Length; rankIndex++)
			{
				if (script == this.rankData_[rankIndex].finalScript_)
				{
					return 11000 + rankIndex;
				}
			}
			for (int bonusIndex = 0; bonusIndex < this.bonusData_.Length; bonusIndex++)
			{
				if (script == this.bonusData_[bonusIndex].eventExec_)
				{
					return 12000 + bonusIndex;
				}
			}
			if (Config.PRINT)
			{
				kairo.unity.util.Log.Info("getDelayId:-1", null);
			}
			return -1;
		}
		/// <summary>
		/// Inverts GetDelayId using delayId % 1000 within each block, so 6012 returns
		/// investData_[12].successScript_. Ids of 13000 and above give null. A delayId of -1 would
		/// index eventData_ at -1.
		/// </summary>
		public int[][] GetDelayScript(int delayId)
		{
			int index = delayId % 1000;
			if (delayId < 1000)
			{
				return this.eventData_[index].execsScript_;
			}
			if (delayId < 2000)
			{
				return this.itemData_[index].execsScript_;
			}
			if (delayId < 3000)
			{
				return this.itemData_[index].purchaseScript_;
			}
			if (delayId < 4000)
			{
				return this.investData_[index].findScript_;
			}
			if (delayId < 5000)
			{
				return this.investData_[index].investScript_;
			}
			if (delayId < 6000)
			{
				return this.investData_[index].finishScript_;
			}
			if (delayId < 7000)
			{
				return this.investData_[index].successScript_;
			}
			if (delayId < 8000)
			{
				return this.investData_[index].failureScript_;
			}
			if (delayId < 9000)
			{
				return this.characters_[index].specialExecScript_;
			}
			if (delayId < 10000)
			{
				return this.excursionEventData_[index].execsScript_;
			}
			if (delayId < 11000)
			{
				return this.countryData_[index].portInEvent_;
			}
			if (delayId < 12000)
			{
				return this.rankData_[index].finalScript_;
			}
			if (delayId < 13000)
			{
				return this.bonusData_[index].eventExec_;
			}
			return null;
		}
		public bool Push(global::kairo.unity.form.FormBase form)
		{
			FormManager instance = FormManager.GetInstance();
			// Pushes the form on top of FormManager's current form.
			return instance.Push(instance.GetCurrentForm(), form);
		}
		/// <summary>
		/// Map effect records hold {type, map, deck, xi, yi, x, y, counter, value}. DrawEffect
		/// reads element 7 as the animation step.
		/// </summary>
		public void AddEffectSurplus(int map, int deckNo, int xi, int yi, int x, int y, int value)
		{
			this.effect_.AddElement(new int[]
			{
				0,
				map,
				deckNo,
				xi,
				yi,
				x,
				y,
				0,
				value
			});
		}
		public void AddEffectEstimation(int map, int deckNo, int xi, int yi, int x, int y, int value)
		{
			this.effect_.AddElement(new int[]
			{
				1,
				map,
				deckNo,
				xi,
				yi,
				x,
				y,
				0,
				value
			});
		}
		/// <summary>
		/// Positions and velocities are stored times 1000 as fixed point, so x 12 becomes 12000 and
		/// vx 0.5 becomes 500. Element 11 keeps the starting y.
		/// </summary>
		public void AddEffectNote(int map, int deckNo, int xi, int yi, int x, int y, int value, float vx, float vy)
		{
			this.effect_.AddElement(new int[]
			{
				2,
				map,
				deckNo,
				xi,
				yi,
				x * 1000,
				y * 1000,
				0,
				value,
				(int)(vx * 1000f),
				(int)(vy * 1000f),
				y * 1000
			});
		}
		public void AddEffectBeauty(int map, int deckNo, int xi, int yi, int x, int y)
		{
			this.effect_.AddElement(new int[]
			{
				3,
				map,
				deckNo,
				xi,
				yi,
				x,
				y,
				0
			});
		}
		/// <summary>
		/// Human effect records hold {type, human id, counter}, and the human is looked up again
		/// each draw.
		/// </summary>
		public void AddEffectKirakira(Human human)
		{
			this.effect_.AddElement(new int[]
			{
				4,
				human.id_,
				0
			});
		}
		public void AddEffectExchange(Human human)
		{
			this.effect_.AddElement(new int[]
			{
				5,
				human.id_,
				0
			});
		}
		public void AddEffectLevelUp(Human human)
		{
			this.effect_.AddElement(new int[]
			{
				6,
				human.id_,
				0
			});
		}
		/// <summary>
		/// The type 7 record holds the number to show and a counter, and only DrawEffect2 draws it.
		/// </summary>
		public void AddEffectExcursion(int v)
		{
			this.effect_.AddElement(new int[]
			{
				7,
				v,
				0
			});
		}
		/// <summary>
		/// Types 4 to 6 locate the human in maps_[0] and draw only while it is visible and its chip
		/// has viewFlag_ bit 1024 set. Types 0 to 3 use the stored tile; a child chip is replaced
		/// by its building's chip before that bit test.
		/// </summary>
		public void DrawEffect(global::kairo.unity.ui.Graphics g, int camX, int camY)
		{
			for (int i = 0; i < this.effect_.Size(); i++)
			{
				int[] effect = (int[])this.effect_.ElementAt(i);
				int type = effect[0];
				if (type == 4)
				{
					Human human = SearchHumanId(this.maps_[0], effect[1]);
					if (human != null)
					{
						if (human.Visible())
						{
							MapChip mapChip = human.map_.GetMapChip(human.deck_, human.x_, human.y_);
							if ((mapChip.viewFlag_ & 1024) != 0)
							{
								int drawX = human.drawX_ - camX;
								int drawY = human.drawY_ - human.map_.GetDeckHeight(human.deck_) - camY - 4;
								this.resCom_.DrawSeb(g, drawX, drawY, 91, effect[2]);
							}
						}
					}
				}
				else
				{
					if (type == 5)
					{
						Human human = SearchHumanId(this.maps_[0], effect[1]);
						if (human != null)
						{
							if (human.Visible())
							{
								MapChip mapChip = human.map_.GetMapChip(human.deck_, human.x_, human.y_);
								if ((mapChip.viewFlag_ & 1024) != 0)
								{
									int drawX = human.drawX_ - camX - 5;
									int drawY = human.drawY_ - human.map_.GetDeckHeight(human.deck_) - Graph.Easing(2, 10, 4, effect[2], 100) - 18 - camY - 5;
									this.resCom_.DrawSeb(g, drawX, drawY, 92, 1);
								}
							}
						}
					}
					else
					{
						if (type == 6)
						{
							Human human = SearchHumanId(this.maps_[0], effect[1]);
							if (human != null)
							{
								if (human.Visible())
								{
									MapChip mapChip = human.map_.GetMapChip(human.deck_, human.x_, human.y_);
									if ((mapChip.viewFlag_ & 1024) != 0)
									{
										int drawX = human.drawX_ - camX + 2;
										// The parabolic term ((t - 10)^2 - 100) / 10 is 0 at t =
										// 0, -10 at t = 10 and 0 again at t = 20. The icon
										// therefore rises 10 pixels and then falls back.
										int drawY = human.drawY_ - 22 - human.map_.GetDeckHeight(human.deck_) + ((effect[2] - 10) * (effect[2] - 10) - 100) / 10 - 10 - camY;
										this.resCom_.DrawSeb(g, drawX, drawY, 47, 0);
									}
								}
							}
						}
						else
						{
							if (type != 7)
							{
								Map map = this.maps_[effect[1]];
								if (map != null)
								{
									MapChip mapChip = map.deck_[effect[2]].mapchips_[effect[4]][effect[3]];
									if (mapChip != null)
									{
										if (mapChip.CheckChild())
										{
											mapChip = mapChip.GetBuilding().mapchip_;
										}
										if ((mapChip.viewFlag_ & 1024) != 0)
										{
											if (type == 0)
											{
												int value = effect[8];
												// A sysSave_.ints[13] of 1 shows the value divided
												// by 100 and selects frame 12 in place of frame 11.
												if (this.sysSave_.ints[13] == 1)
												{
													value /= 100;
												}
												// unitIndex is the largest j below 7 for which value
												// is divisible by 100 * 10^j and by every smaller
												// power. For 5,000,000 it is 4, since 10^7 does not
												// divide it.
												int unitIndex = -1;
												if (value > 0)
												{
													int divisor = 100;
													for (int j = 0; j < 7; j++)
													{
														if (value % divisor == 0)
														{
															unitIndex = j;
														}
														else
														{
															break;
														}
														divisor *= 10;
													}
												}
												int cutLength = 0;
												if (unitIndex != -1)
												{
													// Counts the removed zeros plus one comma for each
													// three of them. For 5,000,000, cutLength is 6 + 2 =
													// 8, leaving "5", and unit frame 4 is then drawn
													// after it.
													cutLength = unitIndex + 2 + (unitIndex + 2) / 3;
												}
												int width = 9;
												width += StringEx.Length(JString.ValueOf(value)) * 8;
												int drawX = effect[5] - width / 2 - camX;
												int drawY = effect[6] - Graph.Easing(2, 10, 4, effect[7], 100) - 2 - camY;
												// For languages other than ja-JP and en-US, the
												// number shifts left 9 pixels and the sign frame 13
												// is drawn after the digits rather than before them.
												if (Language.GetLanguageCode() != "ja-JP" && Language.GetLanguageCode() != "en-US")
												{
													drawX -= 9;
												}
												string text = CommaSeparate(value);
												text = StringEx.SubstringJ(text, 0, StringEx.Length(text) - cutLength);
												if (Language.GetLanguageCode() != "ja-JP" && Language.GetLanguageCode() != "en-US")
												{
													this.resCom_.seb[59].DrawFrame(g, drawX + width + 1, drawY, this.resCom_.img, 13, -1);
												}
												else if (this.sysSave_.ints[13] == 0)
												{
													this.resCom_.seb[59].DrawFrame(g, drawX, drawY, this.resCom_.img, 11, -1);
												}
												else
												{
													this.resCom_.seb[59].DrawFrame(g, drawX, drawY, this.resCom_.img, 12, -1);
												}
												drawX += 9;
												bool comma = false;
												for (int k = 0; k < StringEx.Length(text); k++)
												{
													char c = StringEx.CharAt(text, k);
													// A comma is not drawn as its own glyph. Frame 10 is
													// drawn 2 pixels left of the next digit, which keeps
													// the digits 8 pixels apart.
													if (c == ',')
													{
														comma = true;
													}
													else
													{
														// c - '0' turns a digit character into frames 0 to
														// 9.
														this.resCom_.seb[59].DrawFrame(g, drawX, drawY, this.resCom_.img, c - '0', -1);
														if (comma)
														{
															this.resCom_.seb[59].DrawFrame(g, drawX - 2, drawY, this.resCom_.img, 10, -1);
															comma = false;
														}
														drawX += 8;
													}
												}
												if (unitIndex != -1)
												{
													this.resCom_.seb[60].DrawFrame(g, drawX, drawY, this.resCom_.img, unitIndex, -1);
												}
											}
											else
											{
												if (type == 1)
												{
													int drawX = effect[5] - camX;
													int drawY = effect[6] - Graph.Easing(2, 10, 4, effect[7], 100) - 2 - camY;
													this.resCom_.DrawSeb(g, drawX - 4 - 1, drawY + 6, 30, 0);
													DrawNumImage(g, 11, effect[8], drawX + 2, drawY);
												}
												else
												{
													if (type == 2)
													{
														// Divides out the fixed-point factor stored by
														// AddEffectNote.
														int drawX = effect[5] / 1000 - camX;
														int drawY = effect[6] / 1000 - camY;
														this.resGame_.DrawSeb(g, drawX, drawY, 78, effect[8]);
													}
													else
													{
														if (type == 3)
														{
															int drawX = effect[5] - camX;
															int drawY = effect[6] - camY;
															// The sprite frame advances once every two counter
															// steps.
															this.resGame_.DrawSeb(g, drawX, drawY, 81, effect[7] / 2);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Draws only type 7, at the bottom right of the game view, while its counter is
		/// non-negative; the height offset comes from Graph.Easing of the counter.
		/// </summary>
		public void DrawEffect2(global::kairo.unity.ui.Graphics g)
		{
			for (int i = 0; i < this.effect_.Size(); i++)
			{
				int[] effect = (int[])this.effect_.ElementAt(i);
				int type = effect[0];
				if (type == 7)
				{
					if (effect[2] >= 0)
					{
						GameView instance = GameView.GetInstance();
						int x = instance.GetGameWidth() - 6;
						int y = instance.GetGameHeight() - 4 - Graph.Easing(0, 6, 4, effect[2], 100) - 2;
						DrawNumImage(g, 11, JString.ValueOf(effect[1]), x, y, 0, 68);
					}
				}
			}
		}
	}
}
