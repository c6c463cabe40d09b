/*
 * Draws two windows of the form: the facility information window for type_ 16 and the
 * facility-upgrade result window for type_ 22; every other type goes to DrawOtherWindows. The code
 * only reads form state prepared elsewhere: chipModel_ and mapchip_ (null when no placed piece is
 * shown), page_, mode_, select_, scrollValue_, frame_, and the lists list1_, list3_, ary1_, ary2_
 * and ary3_. For the information window, buildInfoPages_[page_] picks the page drawn: 0 summary
 * and location bonuses, 2 theatre programme, 3 affinity and neighbour effects, 4 visitor history,
 * 5 used items. The upgrade window is an animation timed by frame_.
 */
using java.lang;
using kairo.unity.ui;
using main;
using java.util;
using game;
using data;
using kairo.unity.graph;
using surface;
namespace form
{
	public partial class SubForm : MyFormBase
	{
		private void DrawFacilityWindows(Graphics g)
		{
			if (this.type_ == 16)
			{
				int upkeep = this.chipModel_.upkeep_;
				// 16384 is 0x4000, the chargeable flag listed in ChipModel. Chargeable facilities
				// get page arrows, a page counter and the quality and charge table.
				bool chargeable = this.chipModel_.Check(16384);
				Building building = null;
				// building stays null when no map piece is shown. Code further down then falls
				// back to the model's own values.
				if (this.mapchip_ != null)
				{
					building = this.mapchip_.GetBuilding();
				}
				int windowFlags = SubForm.WNDFLAG_BOX;
				string title = "施設情報";
				if (chargeable)
				{
					windowFlags |= (SubForm.WNDFLAG_LEFT_ARW | SubForm.WNDFLAG_RIGHT_ARW);
					// Adds "page/total". For example, page_ 1 of 3 pages adds "2/3".
					title = title + " " + (this.page_ + 1) + "/" + this.buildInfoPages_.Length;
				}
				// On the programme page while choosing (mode_ 1), the title instead counts through
				// the candidates in list1_. With select_ 0 of 5 it shows "1/5".
				if (this.buildInfoPages_[this.page_] == 2 && this.mode_ == 1)
				{
					title = string.Concat(new object[]
					{
						this.chipModel_.specialSettingName_,
						" ",
						this.select_ + 1,
						"/",
						this.list1_.Length
					});
				}
				int offsetX = 24;
				int offsetY = 21;
				int[] box = this.DrawWindow(g, 218, 186, title, 8, offsetX, offsetY, 80, windowFlags);
				int left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = MyFormBase.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				// buildInfoPages_ maps the page index to a page kind, so the same kind can sit at
				// a different index for different facilities.
				int page = this.buildInfoPages_[this.page_];
				if (page == 0)
				{
					// scrollValue_ 0 shows the summary. Any other value shows the ary3_ entry at
					// that index as a list of bonus ids.
					this.DrawScroll(g, box, this.ary3_.Size(), 1, 0, -1);
					if (this.scrollValue_ == 0)
					{
						string name = this.chipModel_.name_;
						if (this.mapchip_ != null)
						{
							name = this.mapchip_.GetModelAndBuildingName();
						}
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
						g.DrawString(name, 120f, y, 2);
						int labelX = left + 70;
						y = box[MyFormBase.WNDRET_BOX_TOP] + 7;
						y += 5;
						int topY = y;
						// A placed building shows its own attraction. Without a building, the
						// model value is used, indoor when no map piece is shown.
						int attraction = this.chipModel_.GetAttraction(true);
						if (building != null)
						{
							attraction = building.attraction_;
						}
						else
						{
							attraction = this.chipModel_.GetAttraction((this.mapchip_ == null) ? true : this.mapchip_.CheckIndoor());
						}
						// The upkeep row appears only for a positive upkeep, and each row moves y
						// down 16.
						if (upkeep > 0)
						{
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "維持/月", labelX, y);
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(MyFormBase.LF("10,,+1"), MyFormBase.YEN("\\", upkeep), box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
							y += 16;
						}
						// The table has three rows: base, bonus and total. Base values come from
						// the model. Bonus and total come from the building when one exists.
						if (chargeable)
						{
							y += 8;
							int columnX = labelX + 33;
							int frameWidth = box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (labelX - 2) + 5;
							int frameHeight = 49;
							g.SetColor(Graphics.GetColorOfRGB(206, 187, 153));
							g.DrawRect(labelX - 5, y + 12 + 1, frameWidth - 1 + 2, 16f);
							g.DrawRect(labelX - 5, y + 12 + 1 + 16, frameWidth - 1 + 2, 16f);
							g.DrawRect(labelX + 32, y - 3, 31f, frameHeight - 1);
							g.DrawRect(labelX + 32 + 31, y - 3, frameWidth - 67, frameHeight - 1);
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "品質", columnX + 14, y, 2);
							g.DrawString(MyFormBase.LF("10,,+1"), "料金", columnX + 28 + (box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (columnX + 28)) / 2 + 2, y, 2);
							y += 16;
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "基本", labelX, y);
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), JString.ValueOf(this.chipModel_.GetInitialQuality()), columnX + 28 - 2, y, 4);
							g.DrawString(MyFormBase.LF("10,,+1"), MyFormBase.YEN("\\", this.chipModel_.GetInitialCharge()), box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
							y += 16;
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "ﾎﾞｰﾅｽ", labelX, y);
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), JString.ValueOf((building != null) ? building.GetQualityBonus() : this.chipModel_.extraQuality_), columnX + 28 - 2, y, 4);
							g.DrawString(MyFormBase.LF("10,,+1"), MyFormBase.YEN("\\", (building != null) ? building.GetChargeBonus() : this.chipModel_.extraCharge_), box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
							y += 20;
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "合計", labelX, y);
							int quality = this.chipModel_.GetQuality();
							int charge = this.chipModel_.GetCharge();
							// Totals come from the building whenever a map piece is shown;
							// otherwise the model's base plus extra is used.
							if (this.mapchip_ != null)
							{
								quality = building.GetQuality();
								charge = building.GetCharge();
							}
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(MyFormBase.LF("10,,+1"), JString.ValueOf(quality), columnX + 28 - 2, y, 4);
							g.DrawString(MyFormBase.LF("10,,+1"), MyFormBase.YEN("\\", charge), box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(MyFormBase.LF("10,,+1"), "魅力", box[MyFormBase.WNDRET_BOX_LEFT] + 10, y);
							// An attraction of 0 is written as dashes instead of a number image.
							if (attraction == 0)
							{
								g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
								g.DrawString(MyFormBase.LF("10,,+1"), "--", labelX - 13, y, 4);
							}
							else
							{
								this.apdat_.DrawNumImage(g, 74, JString.ValueOf(attraction), labelX - 13, y, 0, 4);
							}
							y += 16;
						}
						int centerX = left + 2;
						// Without the chargeable table, the picture is centred across the whole
						// box. When the attraction and energy row will be drawn below it, the clip
						// is cut by 18 px and the picture is raised 18 px to make room.
						if (topY == y || !chargeable)
						{
							centerX = box[MyFormBase.WNDRET_BOX_LEFT] + (box[MyFormBase.WNDRET_BOX_RIGHT] - box[MyFormBase.WNDRET_BOX_LEFT]) / 2 - 22;
							int shrink = 0;
							if (this.chipModel_.GetAttraction(true) > 0 || this.chipModel_.GetEnergy(true) > 0 || this.chipModel_.type_ == ChipModel.TYPE_EXCHANGE)
							{
								if (!chargeable)
								{
									shrink = 18;
								}
							}
							g.SetClip(0f, topY - 5 - 2, 240f, 81 - shrink);
							topY -= shrink;
						}
						else
						{
							// With the table, the picture sits in a 64 px wide clip at the left,
							// beside the columns.
							g.SetClip(left - 2, topY - 5 - 2, 64f, 81f);
						}
						y = topY - 5 + 12;
						int widthNum = this.chipModel_.GetWidthNum() - 1;
						int heightNum = this.chipModel_.GetHeightNum() - 1;
						int chipFrame = AppData.ClampMin(this.chipModel_.frame_, 0);
						if (this.mapchip_ != null)
						{
							chipFrame = this.mapchip_.GetFrame();
						}
						// Shifts the picture by half the difference between footprint width and
						// height, in 22 px steps. A 2x1 model gives widthNum 1 and heightNum 0, so
						// drawX = centerX + 11.
						int drawX = centerX - (-widthNum + heightNum) * 22 / 2;
						int drawY = y + 44;
						ItemData setting = null;
						if (building != null && building.specialSetting_ != -1)
						{
							setting = this.apdat_.itemData_[building.specialSetting_];
						}
						// Model 138 is drawn through DrawTheater with the building's programme id,
						// or -1 when none, and loopCounter_ for its animation.
						if (this.chipModel_.id_ == 138)
						{
							this.apdat_.DrawTheater(g, drawX, drawY, true, chipFrame, true, (setting == null) ? -1 : setting.id_, this.loopCounter_);
						}
						else
						{
							this.apdat_.DrawChipModel(g, this.chipModel_, drawX, drawY, true, chipFrame, true);
							// A placed room also draws its first human at the offsets in
							// nodes_[0], with node[8] as the facing.
							if (this.mapchip_ != null && this.mapchip_.GetModelType() == ChipModel.TYPE_ROOM)
							{
								Building placed = this.mapchip_.GetBuilding();
								if (placed.humans_.Size() > 0)
								{
									Human human = (Human)placed.humans_.FirstElement();
									int[] node = this.chipModel_.nodes_[0];
									this.apdat_.DrawHuman(g, drawX + node[2] + node[5], drawY + node[3] + node[6], node[8], 0, 1, human.GetCharacter());
								}
							}
						}
						g.ClearClip();
						// This repeats the condition that shrank the picture clip, so the row
						// appears exactly where space was left for it.
						if (this.chipModel_.GetAttraction(true) > 0 || this.chipModel_.GetEnergy(true) > 0 || this.chipModel_.type_ == ChipModel.TYPE_EXCHANGE)
						{
							if (!chargeable)
							{
								int rowLeft = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
								int rowRight = box[MyFormBase.WNDRET_BOX_RIGHT] - 10;
								int rowY = box[MyFormBase.WNDRET_BOX_BOTTOM] - 52;
								g.SetColor(Graphics.GetColorOfRGB(206, 187, 153));
								g.DrawRect(rowLeft, rowY - 3, rowRight - rowLeft - 1, 16f);
								g.DrawRect(120f, rowY - 3, 0f, 16f);
								g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
								g.DrawString(MyFormBase.LF("10,,+1"), "魅力", rowLeft + 10, rowY);
								this.apdat_.DrawNumImage(g, 74, ":", attraction, string.Empty, 110, rowY, 0, 4);
								g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
								g.DrawString(MyFormBase.LF("10,,+1"), "活力", 130f, rowY);
								int energy = 0;
								if (this.mapchip_ == null)
								{
									energy = this.chipModel_.GetEnergy(true);
								}
								else
								{
									// An exchange shows the map piece's exchange_ value in place
									// of energy, with no ":" prefix.
									if (this.chipModel_.type_ == ChipModel.TYPE_EXCHANGE)
									{
										energy = this.mapchip_.exchange_;
									}
									else
									{
										energy = this.chipModel_.GetEnergy(this.mapchip_.CheckIndoor());
									}
								}
								this.apdat_.DrawNumImage(g, 98, (this.chipModel_.type_ == ChipModel.TYPE_EXCHANGE) ? string.Empty : ":", energy, string.Empty, rowRight - 10, rowY, 0, 4);
							}
						}
						// The chargeable layout moves the explanation down 16 px and gives it 12
						// px of height instead of 28.
						int explainY = box[MyFormBase.WNDRET_BOX_BOTTOM] - 5 - 28 - 2;
						if (chargeable)
						{
							explainY += 16;
						}
						// When link_ is false, a red warning replaces the explanation.
						if (this.link_)
						{
							int explainHeight = 28;
							if (chargeable)
							{
								explainHeight = 12;
							}
							TextLayout.Draw(g, this.chipModel_.explain_, box[MyFormBase.WNDRET_BOX_LEFT] + 8, explainY, box[MyFormBase.WNDRET_BOX_RIGHT] - box[MyFormBase.WNDRET_BOX_LEFT] - 16, explainHeight, Graphics.GetColorOfRGB(60, 100, 200), 4, 0);
						}
						else
						{
							TextLayout.Draw(g, "出入り口から辿りつけません", box[MyFormBase.WNDRET_BOX_LEFT] + 8, explainY, box[MyFormBase.WNDRET_BOX_RIGHT] - box[MyFormBase.WNDRET_BOX_LEFT] - 16, 28f, Graphics.GetColorOfRGB(255, 0, 0), 4, 2);
						}
						y = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
						// The command hint appears only for a placed chargeable facility. Its
						// rectangle is registered as touch area 2.
						if (this.mapchip_ != null)
						{
							string hint = null;
							if (chargeable)
							{
								hint = "決定ｷｰでｱｲﾃﾑを使う";
							}
							if (hint != null)
							{
								g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
								int[] rect = this.DrawCommand(g, hint, 120, y, 2, true, 1, true);
								GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
							}
						}
					}
					else
					{
						int[] bonusIds = (int[])this.ary3_.ElementAt(this.scrollValue_);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(MyFormBase.LF(",-5"), "立地", left, y);
						g.DrawString(MyFormBase.LF(",+20"), "ランク", left + 42, y);
						int rankX = left + 24 + 6;
						// The rank sprite is drawn 20 px further right when Jp() is false.
						if (MyFormBase.Jp())
						{
							this.apdat_.resCom_.DrawSeb(g, rankX, y, 108, building.locationRank_);
						}
						else
						{
							this.apdat_.resCom_.DrawSeb(g, rankX + 20, y, 108, building.locationRank_);
						}
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString("魅力", box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
						y = box[MyFormBase.WNDRET_BOX_TOP] + 7;
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						if (bonusIds.Length == 0)
						{
							g.DrawString("何の変哲もない立地です", left, y);
						}
						for (int i = 0; i < bonusIds.Length; i++)
						{
							BonusData bonusData = this.apdat_.bonusData_[bonusIds[i]];
							int rowTop = y;
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString2(MyFormBase.LF("10,,+1"), bonusData.name_, left, y);
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							// A bonus with empty explanation text shows "+" followed by speck_[2].
							if (StringEx.Length(bonusData.explain_) == 0)
							{
								g.DrawString2(MyFormBase.LF("10,,+1"), "+" + bonusData.speck_[2], box[MyFormBase.WNDRET_BOX_RIGHT] - 10, rowTop, 4);
							}
							else
							{
								g.DrawString2(MyFormBase.LF("10,,+1"), bonusData.explain_, box[MyFormBase.WNDRET_BOX_RIGHT] - 10, rowTop, 4);
							}
							y += 16;
							g.SetColor(Graphics.GetColorOfRGB(206, 187, 153));
							g.DrawLine(box[MyFormBase.WNDRET_BOX_LEFT] + 2, y - 3, box[MyFormBase.WNDRET_BOX_RIGHT] - 3, y - 3, 1f);
						}
						y = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						this.apdat_.resCom_.DrawSeb(g, left, y + 1, 76, 6);
						g.DrawString("発生している立地効果", left + 20, y);
					}
				}
				else if (page == 2)
				{
					// In mode_ 0 the programme is the building's current setting. In mode_ 1 it is
					// the candidate at list1_[select_]. -1 means no programme in either case. Both
					// read building, so this page assumes a placed piece.
					ItemData program = null;
					if (this.mode_ == 0 && building.specialSetting_ != -1)
					{
						program = this.apdat_.itemData_[building.specialSetting_];
					}
					if (this.mode_ == 1 && this.list1_[this.select_] != -1)
					{
						program = this.apdat_.itemData_[this.list1_[this.select_]];
					}
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(this.chipModel_.specialSettingName_, box[MyFormBase.WNDRET_BOX_LEFT] + 5, y);
					string programName = (program == null) ? "未設定" : program.name_;
					if (this.mode_ == 1)
					{
						int commandX = box[MyFormBase.WNDRET_BOX_LEFT] + 5 + 24 + 10;
						int[] rect = this.DrawCommand(g, string.Empty, commandX, y, box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - commandX, 2, true, true);
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(programName, 130f, y, 2);
					}
					else
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(programName, 130f, y, 2);
					}
					int stageLeft = box[MyFormBase.WNDRET_BOX_LEFT] + 2 + 10;
					int stageRight = box[MyFormBase.WNDRET_BOX_RIGHT] - 2 - 10;
					int stageTop = box[MyFormBase.WNDRET_BOX_TOP] + 2 + 10;
					int stageBottom = box[MyFormBase.WNDRET_BOX_TOP] + 65;
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
					g.FillRect(stageLeft - 1, stageTop - 1, stageRight - stageLeft + 2, stageBottom - stageTop + 2);
					// Draws a vertical gradient one line at a time. Graph.Easing moves each colour
					// channel from its top value to its bottom value over the stage height.
					for (int line = stageTop; line < stageBottom; line++)
					{
						int end = stageBottom - stageTop;
						int now = line - stageTop;
						int r = Graph.Easing(76, 49, end, now, 0);
						int g2 = Graph.Easing(57, 172, end, now, 0);
						int b = Graph.Easing(237, 237, end, now, 0);
						g.SetColor(Graphics.GetColorOfRGB(r, g2, b));
						g.DrawLine(stageLeft, line, stageRight - 1, line, 1f);
					}
					g.SetClip(stageLeft, stageTop, stageRight - stageLeft, stageBottom - stageTop);
					int theaterX = stageLeft + (stageRight - stageLeft) / 2 - 22;
					int theaterY = stageBottom - 21 + 5;
					// Model 138 is drawn 8 px further right and 10 px lower inside the stage.
					if (this.chipModel_.id_ == 138)
					{
						theaterX += 8;
						theaterY += 10;
					}
					this.apdat_.DrawTheater(g, theaterX, theaterY, true, building.frame_, true, (program == null) ? -1 : program.id_, this.loopCounter_);
					g.ClearClip();
					y = stageBottom + 8;
					if (program != null)
					{
						// The price is passed to LT together with the explanation text.
						TextLayout.Draw(g, MyFormBase.LT(program.explain_, MyFormBase.YEN(program.specialSettingPrice_)), box[MyFormBase.WNDRET_BOX_LEFT] + 10, y, box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (box[MyFormBase.WNDRET_BOX_LEFT] + 10), 28f, Graphics.GetColorOfRGB(30, 30, 30), 4, 2);
					}
					y = box[MyFormBase.WNDRET_BOX_BOTTOM] - 5 - 12;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					if (program != null && this.mode_ == 1)
					{
						// A nonzero data_[0][0] makes the programme exclusive. Every building in
						// maps_[0].modelTable_[138] other than this one is checked for the same
						// programme id.
						int exclusive = program.data_[0][0];
						bool usedElsewhere = false;
						if (exclusive != 0)
						{
							Vector theaters = this.apdat_.maps_[0].modelTable_[138];
							for (int k = 0; k < theaters.Size(); k++)
							{
								Building other = (Building)theaters.ElementAt(k);
								if (other != building && other.specialSetting_ == program.id_)
								{
									usedElsewhere = true;
								}
							}
						}
						// Three outcomes: the programme can be set, it is already this building's
						// programme, or another theatre already uses it.
						if (!usedElsewhere)
						{
							if (building.specialSetting_ != program.id_)
							{
								g.DrawString("設定出来ます", 120f, y, 2);
							}
							else
							{
								g.DrawString("現在の演目です", 120f, y, 2);
							}
						}
						else
						{
							g.DrawString("他のｼｱﾀｰで設定済み", 120f, y, 2);
						}
					}
					y = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
					if (this.mode_ == 0)
					{
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
						int[] rect = this.DrawCommand(g, "決定ｷｰで演目の変更", 120, y, 2, true, 1, true);
						GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3]);
					}
					else
					{
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString("決定ｷｰで演目を設定", 120f, y, 2);
					}
				}
				else if (page == 3)
				{
					// scrollValue_ 0 shows the affinity grid. Other values show the ary2_ entry at
					// that index as bonus ids.
					this.DrawScroll(g, box, this.ary2_.Size(), 1, 0, -1);
					if (this.scrollValue_ == 0)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString("相性によって品質と料金が更にｱｯﾌﾟ", 120f, y, 2);
						y = box[MyFormBase.WNDRET_BOX_TOP] + 7 + 18;
						// Each GENDER_SEPARATE_LIST row is one group of affinity ids. The row
						// label is the area name of the first id, and each id gets its own column.
						// Only the first row draws the column headers and the background fills,
						// which reach down over all rows.
						for (int l = 0; l < AffinityData.GENDER_SEPARATE_LIST.Length; l++)
						{
							AffinityData affinityData = this.apdat_.affinityData_[AffinityData.GENDER_SEPARATE_LIST[l][0]];
							int rowY = y + 4 + l * 20;
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(MyFormBase.LF("10,-4,+1"), this.apdat_.areaData_[affinityData.area_].name_, left, rowY);
							for (int m = 0; m < AffinityData.GENDER_SEPARATE_LIST[l].Length; m++)
							{
								affinityData = this.apdat_.affinityData_[AffinityData.GENDER_SEPARATE_LIST[l][m]];
								int[] area = this.apdat_.GetEvenlyDivisionArea(left + 29, box[MyFormBase.WNDRET_BOX_RIGHT] - 10, 10, m, 2);
								int areaWidth = area[1] - area[0];
								if (l == 0)
								{
									g.SetColor(Graphics.GetColorOfRGB(223, 255, 240));
									g.FillRect(area[0], rowY - 2, areaWidth, (AffinityData.GENDER_SEPARATE_LIST.Length - 1) * 20 + 15);
									string gender;
									if (m == 0)
									{
										g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
										gender = "男性";
									}
									else
									{
										g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
										gender = "女性";
									}
									g.DrawString(gender, area[0] + areaWidth / 2, rowY - 18, 2);
								}
								// Five affinity points make one mark. A building's extra marks
								// beyond the model's are drawn with another sprite, and the total
								// is capped at 10. For example, model 23 and building 31 give 4
								// base marks plus 2 bonus marks.
								int baseLevel = this.chipModel_.affinities_[affinityData.id_] / 5;
								int bonusLevel = 0;
								if (building != null)
								{
									bonusLevel = building.affinities_[affinityData.id_] / 5 - baseLevel;
								}
								int markY = rowY - 1;
								int markCount = AppData.ClampMax(baseLevel + bonusLevel, 10);
								int mark = 0;
								while (mark < markCount)
								{
									// Two marks share each 14 px cell. Even marks draw the cell
									// background first, and mark % 2 picks the half of the sprite.
									int markX = area[0] + mark / 2 * 14;
									if (mark % 2 == 0)
									{
										this.apdat_.resCom_.DrawSeb(g, markX, markY + 1, 76, 0);
									}
									int markType = 2;
									if (mark >= baseLevel)
									{
										markType = 4;
									}
									this.apdat_.resCom_.DrawSeb(g, markX, markY + 1, 76, markType + mark % 2);
									mark++;
								}
							}
						}
						y = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						this.apdat_.resCom_.DrawSeb(g, left, y + 1, 76, 1);
						g.DrawString("基本の相性", left + 20, y);
						this.apdat_.resCom_.DrawSeb(g, 140f, y + 1, 76, 6);
						g.DrawString("ボーナス", 160f, y);
					}
					else
					{
						int[] bonusIds = (int[])this.ary2_.ElementAt(this.scrollValue_);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(this.chipModel_.name_ + MyFormBase.LT(" と "), left, y);
						y = box[MyFormBase.WNDRET_BOX_TOP] + 7;
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						if (bonusIds.Length == 0)
						{
							g.DrawString("影響のある物は周囲にありません", left, y);
						}
						for (int n = 0; n < bonusIds.Length; n++)
						{
							BonusData bonus = this.apdat_.bonusData_[bonusIds[n]];
							int explainY = y;
							if (bonus.aroundFacility_.Length > 1)
							{
								// Centres the explanation against the facility lines under it.
								// With three facilities it moves down (1 * 16 + 12) / 2 = 14 px.
								explainY += (AppData.ClampMin(bonus.aroundFacility_.Length - 2, 0) * 16 + 12) / 2;
							}
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString2(MyFormBase.LF("10,,+1"), bonus.explain_, box[MyFormBase.WNDRET_BOX_RIGHT] - 10, explainY, 4);
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							for (int f = 0; f < bonus.aroundFacility_.Length; f++)
							{
								int facilityId = bonus.aroundFacility_[f][0];
								// When the bonus does not list this model in facilities_ but a
								// neighbour entry names it, facilities_[0] is shown instead.
								if (AppData.SearchInteger(bonus.facilities_, this.chipModel_.id_) == -1 && facilityId == this.chipModel_.id_)
								{
									facilityId = bonus.facilities_[0];
								}
								// A required count above 1 is shown as "x" plus the count. Every
								// name except the last gets a joining word.
								g.DrawString(MyFormBase.LF("10,,+1"), this.apdat_.chipModels_[facilityId].name_ + ((bonus.aroundFacility_[f][1] > 1) ? ("x" + bonus.aroundFacility_[f][1]) : string.Empty) + ((f < bonus.aroundFacility_.Length - 1) ? MyFormBase.LT(" と") : string.Empty), left, y);
								y += 16;
							}
							g.SetColor(Graphics.GetColorOfRGB(206, 187, 153));
							g.DrawLine(box[MyFormBase.WNDRET_BOX_LEFT] + 2, y - 3, box[MyFormBase.WNDRET_BOX_RIGHT] - 3, y - 3, 1f);
						}
						y = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						this.apdat_.resCom_.DrawSeb(g, left, y + 1, 76, 6);
						g.DrawString("発生している施設の影響効果", left + 20, y);
					}
				}
				else if (page == 4)
				{
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("利用客の履歴", left, y);
					g.DrawString(MyFormBase.LF("-1,+20"), "満足", box[MyFormBase.WNDRET_BOX_RIGHT] - 80, y, 4);
					g.DrawString("料金", box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
					// Each ary1_ entry with length 1 is a month header (shown as entry[0] + 1).
					// Longer entries hold a character id, a charge and a satisfaction, where -1
					// leaves that column blank.
					this.DrawScroll(g, box, this.ary1_.Size(), 6, 0, -1);
					y = box[MyFormBase.WNDRET_BOX_TOP] + 7;
					for (int row = this.scrollValue_; row < this.scrollValue_ + 6; row++)
					{
						if (row >= this.ary1_.Size())
						{
							break;
						}
						int[] entry = (int[])this.ary1_.ElementAt(row);
						if (entry.Length == 1)
						{
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.FillRect(left - 1, y - 1, box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - left + 2, 14f);
							g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
							g.DrawString(MyFormBase.LF("10,,+1"), MyFormBase.LT("<0>月", entry[0] + 1), left + 6, y);
						}
						else
						{
							this.apdat_.DrawHuman(g, left + 6, y + 12, 0, 0, 1, this.apdat_.characters_[entry[0]], 0);
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(MyFormBase.LF("10,,+1"), this.apdat_.characters_[entry[0]].name_, left + 15, y);
							if (entry[2] != -1)
							{
								g.DrawString(MyFormBase.LF("10,,+1"), MyFormBase.LT("<0>P", entry[2]), box[MyFormBase.WNDRET_BOX_RIGHT] - 80, y, 4);
							}
							if (entry[1] != -1)
							{
								g.DrawString(MyFormBase.LF("10,,+1"), MyFormBase.YEN(entry[1]), box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
							}
						}
						y += 16;
					}
					y = box[MyFormBase.WNDRET_BOX_BOTTOM] - 21;
					g.SetColor(Graphics.GetColorOfRGB(133, 207, 242));
					g.DrawLine(box[MyFormBase.WNDRET_BOX_LEFT] + 2, y, box[MyFormBase.WNDRET_BOX_RIGHT] - 3, y, 1f);
					y += 4;
					// Totals cover all of ary1_, not only the six visible rows. Month headers are
					// skipped. A visitor with -1 values is still counted but adds nothing to the
					// sums.
					int totalCharge = 0;
					int totalSatisfaction = 0;
					int visitors = 0;
					for (int idx = 0; idx < this.ary1_.Size(); idx++)
					{
						int[] entry = (int[])this.ary1_.ElementAt(idx);
						if (entry.Length > 1)
						{
							if (entry[1] != -1)
							{
								totalCharge += entry[1];
							}
							if (entry[2] != -1)
							{
								totalSatisfaction += entry[2];
							}
							visitors++;
						}
					}
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("合計", left, y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(MyFormBase.LT("", visitors), left + 60, y, 4);
					g.DrawString(MyFormBase.LT("", totalSatisfaction), box[MyFormBase.WNDRET_BOX_RIGHT] - 80, y, 4);
					g.DrawString(MyFormBase.YEN(totalCharge), box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
					y = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("過去最高記録", left, y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					// The highest records come from the building itself, not from the listed
					// history.
					g.DrawString(MyFormBase.LT("<0>P", building.highestQuality_), box[MyFormBase.WNDRET_BOX_RIGHT] - 80, y, 4);
					g.DrawString(MyFormBase.YEN(building.highestCharge_), box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
				}
				else if (page == 5)
				{
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
					g.DrawString("使用アイテム", left + 20, y);
					g.DrawString("回数", box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
					// list1_ holds item ids, seven per screen. The counts come from
					// chipModel_.itemUseNum_, which belongs to the model as a whole rather than to
					// this building.
					this.DrawScroll(g, box, this.list1_.Length, 7, 0, -1);
					y = box[MyFormBase.WNDRET_BOX_TOP] + 7;
					for (int row = this.scrollValue_; row < this.scrollValue_ + 7; row++)
					{
						if (row >= this.list1_.Length)
						{
							break;
						}
						int itemId = this.list1_[row];
						ItemData item = this.apdat_.itemData_[itemId];
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(MyFormBase.LF("10,,+1"), item.name_, left + 20, y);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(MyFormBase.LF("10,,+1"), MyFormBase.LT("<0>個", this.chipModel_.itemUseNum_[itemId]), box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						this.apdat_.DrawIcon(g, left, y - 3, item.icon_);
						y += 16;
					}
					y = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("この施設に使用したｱｲﾃﾑの履歴", 120f, y, 2);
				}
			}
			else if (this.type_ == 22)
			{
				// The upgrade window: list1_[0] and list1_[1] hold the charge and quality changes,
				// and list3_ holds the old values at indexes 0 and 1 and the new ones at 2 and 3.
				int[] box = this.DrawWindow(g, 218, 186, "施設の強化", 8, 24, 21, 80, SubForm.WNDFLAG_BOX);
				int left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = MyFormBase.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
				g.DrawString(this.item_.name_, 120f, y, 2);
				left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
				y = box[MyFormBase.WNDRET_BOX_TOP] + 7;
				if (this.page_ == 0)
				{
					int labelX = left + 70;
					y += 5;
					int topY = y;
					// The result counts as no effect only when ary1_ is empty and every change in
					// list1_ is 0.
					bool noEffect = this.ary1_.Size() == 0;
					for (int idx = 0; idx < this.list1_.Length; idx++)
					{
						if (this.list1_[idx] != 0)
						{
							noEffect = false;
						}
					}
					int centerX = left + 2;
					centerX = box[MyFormBase.WNDRET_BOX_LEFT] + (box[MyFormBase.WNDRET_BOX_RIGHT] - box[MyFormBase.WNDRET_BOX_LEFT]) / 2 - 22;
					g.SetClip(0f, topY - 2 + 5, 240f, 69f);
					y = topY + 5;
					int widthNum = this.chipModel_.GetWidthNum() - 1;
					int heightNum = this.chipModel_.GetHeightNum() - 1;
					int chipFrame = AppData.ClampMin(this.chipModel_.frame_, 0);
					if (this.mapchip_ != null)
					{
						chipFrame = this.mapchip_.GetFrame();
					}
					int drawX = centerX - (-widthNum + heightNum) * 22 / 2;
					int drawY = y + 47;
					// Models with one tile are drawn 10 px higher and two-tile models 5 px higher,
					// so small pieces sit nearer the centre.
					if (this.chipModel_.GetWidthNum() * this.chipModel_.GetHeightNum() == 1)
					{
						drawY -= 10;
					}
					if (this.chipModel_.GetWidthNum() * this.chipModel_.GetHeightNum() == 2)
					{
						drawY -= 5;
					}
					if (this.chipModel_.id_ == 138)
					{
						this.apdat_.DrawTheater(g, drawX, drawY, true, chipFrame, true, (this.mapchip_ != null) ? this.mapchip_.GetBuilding().specialSetting_ : -1, this.loopCounter_);
					}
					else
					{
						this.apdat_.DrawChipModel(g, this.chipModel_, drawX, drawY, true, chipFrame, true);
					}
					// The item icon drops in over frames 0 to 46. From frame 29 until frame 45 it
					// is hidden whenever (frame_ - 27) % 4 == 0, which is frames 31, 35, 39 and
					// 43, and this makes it blink.
					if (0 <= this.frame_ && this.frame_ <= 46)
					{
						if (this.frame_ < 29 || (this.frame_ - 29 + 2) % 4 != 0 || this.frame_ >= 45)
						{
							this.apdat_.DrawIcon(g, 112, y + Graph.Easing(-10, 40, 30, this.frame_, 53) - 8, this.item_.icon_);
						}
					}
					// From frame 42 the effect sprite plays frame_ - 42, held on its last frame.
					// Sprite 63 is used for no effect and 62 otherwise.
					if (42 <= this.frame_)
					{
						if (noEffect)
						{
							this.apdat_.resCom_.DrawSeb(g, 120f, y + 40 - 4 + 12, 63, AppData.ClampMax(this.frame_ - 42, this.apdat_.resCom_.seb[63].GetMaxFrame() - 1));
						}
						else
						{
							this.apdat_.resCom_.DrawSeb(g, 120f, y + 40, 62, AppData.ClampMax(this.frame_ - 42, this.apdat_.resCom_.seb[62].GetMaxFrame() - 1));
						}
					}
					g.ClearClip();
					y = box[MyFormBase.WNDRET_BOX_BOTTOM] - 5 - 32;
					labelX = left + 34;
					string[] labels = new string[]
					{
						"料金",
						"品質"
					};
					int[] before = new int[]
					{
						this.list3_[0],
						this.list3_[1]
					};
					int[] after = new int[]
					{
						this.list3_[2],
						this.list3_[3]
					};
					int valueX = box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - 34;
					for (int idx = 0; idx < labels.Length; idx++)
					{
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(labels[idx], labelX, y);
						// Nonzero changes animate from frame 43. For 40 steps the difference
						// blinks beside the old value, visible when step % 14 >= 6, blue for a
						// gain and red for a loss. After that, the old value and the difference
						// scroll up out of a 12 px clip while the new value rises from 14 px
						// below.
						if (43 <= this.frame_ && this.list1_[idx] != 0)
						{
							int step = this.frame_ - 43;
							string diff = (idx == 0) ? MyFormBase.YEN(this.list1_[idx], string.Empty, false) : JString.ValueOf(this.list1_[idx]);
							if (this.list1_[idx] >= 0)
							{
								diff = "+" + diff;
							}
							if (step < 40 && step % 14 >= 6)
							{
								g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
								if (this.list1_[idx] < 0)
								{
									g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
								}
								g.DrawString(diff, valueX + 10, y);
							}
							if (step < 40)
							{
								g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
								g.DrawString((idx == 0) ? MyFormBase.YEN(before[idx]) : (JString.ValueOf(before[idx]) + "  "), valueX, y, 4);
							}
							else
							{
								step -= 40;
								g.SetClip(0f, y, 240f, 12f);
								g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
								g.DrawString((idx == 0) ? MyFormBase.YEN(before[idx]) : (JString.ValueOf(before[idx]) + "  "), valueX, y - step, 4);
								g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
								if (this.list1_[idx] < 0)
								{
									g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
								}
								g.DrawString(diff, valueX + 10, y - step);
								g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
								g.DrawString((idx == 0) ? MyFormBase.YEN(after[idx]) : (JString.ValueOf(after[idx]) + "  "), valueX, y + AppData.ClampMin(14 - step, 0), 4);
								g.ClearClip();
							}
						}
						else
						{
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString((idx == 0) ? MyFormBase.YEN(before[idx]) : (JString.ValueOf(before[idx]) + "  "), valueX, y, 4);
						}
						y += 16;
					}
					y = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
					// The no-effect message and the seb[8] animation at the box corner start at
					// frame 53.
					if (noEffect)
					{
						if (this.frame_ >= 53)
						{
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString("効果がありませんでした…", 120f, y, 2);
							this.apdat_.resCom_.seb[8].Frame();
							this.apdat_.resCom_.seb[8].Draw(g, box[MyFormBase.WNDRET_BOX_RIGHT] - 5, box[MyFormBase.WNDRET_BOTTOM] - 5, this.apdat_.resCom_.img, -1);
						}
					}
					else
					{
						if (this.frame_ >= 97)
						{
							// grade adds the charge change divided by 100 to the quality change
							// divided by 2. Charge +300 with quality +4 gives 3 + 2 = 5, the
							// largest message. Any negative change picks the drop message whatever
							// the grade.
							int grade = 0;
							grade += this.list1_[0] / 100;
							grade += this.list1_[1] / 2;
							string message = string.Empty;
							if (this.list1_[0] != 0 && this.list1_[1] != 0)
							{
								message = MyFormBase.LT("品質と料金が");
							}
							else if (this.list1_[0] != 0)
							{
								message = MyFormBase.LT("料金が");
							}
							else if (this.list1_[1] != 0)
							{
								message = MyFormBase.LT("品質が");
							}
							if (this.list1_[0] < 0 || this.list1_[1] < 0)
							{
								message += MyFormBase.LT("ﾀﾞｳﾝ…");
							}
							else if (grade <= 2)
							{
								message += MyFormBase.LT("少しｱｯﾌﾟしました");
							}
							else if (grade <= 4)
							{
								message += MyFormBase.LT("ｱｯﾌﾟしました!!");
							}
							else
							{
								message += MyFormBase.LT("大幅にｱｯﾌﾟしました!!");
							}
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(message, 120f, y, 2);
						}
						// The seb[8] animation at the box corner starts at frame 103, after the
						// result message.
						if (this.frame_ >= 103)
						{
							this.apdat_.resCom_.seb[8].Frame();
							this.apdat_.resCom_.seb[8].Draw(g, box[MyFormBase.WNDRET_BOX_RIGHT] - 5, box[MyFormBase.WNDRET_BOTTOM] - 5, this.apdat_.resCom_.img, -1);
						}
					}
				}
				else
				{
					// Later pages read ary1_ as a JInteger kind at index 0 and an int[][] of
					// changes at index 1. Kind 3 lists {affinity id, amount} pairs, and kind 6
					// keeps an attraction gain in changes[0][1].
					int kind = ((JInteger)this.ary1_.ElementAt(0)).IntValue();
					int[][] changes = (int[][])this.ary1_.ElementAt(1);
					if (kind == 3)
					{
						y = box[MyFormBase.WNDRET_BOX_TOP] + 7 + 18;
						for (int l = 0; l < AffinityData.GENDER_SEPARATE_LIST.Length; l++)
						{
							AffinityData affinityData = this.apdat_.affinityData_[AffinityData.GENDER_SEPARATE_LIST[l][0]];
							int rowY = y + 4 + l * 20;
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(MyFormBase.LF("10,-4,+1"), this.apdat_.areaData_[affinityData.area_].name_, left, rowY);
							for (int m = 0; m < AffinityData.GENDER_SEPARATE_LIST[l].Length; m++)
							{
								affinityData = this.apdat_.affinityData_[AffinityData.GENDER_SEPARATE_LIST[l][m]];
								int[] area = this.apdat_.GetEvenlyDivisionArea(left + 29, box[MyFormBase.WNDRET_BOX_RIGHT] - 10, 10, m, 2);
								int areaWidth = area[1] - area[0];
								if (l == 0)
								{
									g.SetColor(Graphics.GetColorOfRGB(223, 255, 240));
									g.FillRect(area[0], rowY - 2, areaWidth, (AffinityData.GENDER_SEPARATE_LIST.Length - 1) * 20 + 15);
									string gender;
									if (m == 0)
									{
										g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
										gender = "男性";
									}
									else
									{
										g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
										gender = "女性";
									}
									g.DrawString(gender, area[0] + areaWidth / 2, rowY - 18, 2);
								}
								int level = this.chipModel_.affinities_[affinityData.id_] / 5;
								int extra = 0;
								// -99 means this affinity id has no change. When the id appears
								// more than once, the last entry wins.
								int change = -99;
								for (int c = 0; c < changes.Length; c++)
								{
									if (changes[c][0] == affinityData.id_)
									{
										change = changes[c][1];
									}
								}
								bool clipped = false;
								int markY = rowY - 1;
								// For a changed affinity, no marks are drawn before frame 40
								// (level 0) while "+gain" blinks. After frame 40, the marks at the
								// new level slide up from 14 px below into a 13 px clip.
								if (change != -99)
								{
									int step = this.frame_;
									if (step < 40 && step % 14 >= 6)
									{
										// Gain counts whole marks. An affinity of 12 with a change
										// of 9 gives 21 / 5 - 12 / 5 = 4 - 2 = 2.
										int gain = (this.chipModel_.affinities_[affinityData.id_] + change) / 5 - level;
										g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
										g.DrawString("+" + gain, area[1], rowY + 2 - 1, 4);
									}
									if (step >= 40)
									{
										step -= 40;
										g.SetClip(0f, markY, 240f, 13f);
										clipped = true;
										level = (this.chipModel_.affinities_[affinityData.id_] + change) / 5;
										markY += AppData.ClampMin(14 - step, 0);
									}
									else
									{
										level = 0;
									}
								}
								int markCount = AppData.ClampMax(level + extra, 10);
								int mark = 0;
								while (mark < markCount)
								{
									int markX = area[0] + mark / 2 * 14;
									if (mark % 2 == 0)
									{
										this.apdat_.resCom_.DrawSeb(g, markX, markY + 1, 76, 0);
									}
									int markType = 2;
									if (mark >= level)
									{
										markType = 4;
									}
									this.apdat_.resCom_.DrawSeb(g, markX, markY + 1, 76, markType + mark % 2);
									mark++;
								}
								if (clipped)
								{
									g.ClearClip();
								}
							}
						}
					}
					else if (kind == 6)
					{
						int gain = changes[0][1];
						y += 5;
						int topY = y;
						int centerX = left + 2;
						centerX = box[MyFormBase.WNDRET_BOX_LEFT] + (box[MyFormBase.WNDRET_BOX_RIGHT] - box[MyFormBase.WNDRET_BOX_LEFT]) / 2 - 22;
						g.SetClip(0f, topY - 2 + 5, 240f, 69f);
						y = topY + 5;
						int widthNum = this.chipModel_.GetWidthNum() - 1;
						int heightNum = this.chipModel_.GetHeightNum() - 1;
						int chipFrame = AppData.ClampMin(this.chipModel_.frame_, 0);
						if (this.mapchip_ != null)
						{
							chipFrame = this.mapchip_.GetFrame();
						}
						this.apdat_.DrawChipModel(g, this.chipModel_, centerX - (-widthNum + heightNum) * 22 / 2, y + 44, true, chipFrame, true);
						g.ClearClip();
						y = box[MyFormBase.WNDRET_BOX_BOTTOM] - 5 - 16 - 6;
						int labelX = 90;
						int valueX = 130;
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString("魅力", labelX, y, 4);
						string gainText = ":" + gain;
						if (this.frame_ < 40 && this.frame_ % 14 >= 6)
						{
							this.apdat_.DrawNumImage(g, 74, gainText, valueX + 34, y + 1, 0);
						}
						// After frame 40, the old attraction scrolls up by at most 14 px while the
						// new value, drawn 14 px lower, moves into its place.
						int scroll = AppData.ClampMin(this.frame_ - 40, 0);
						g.SetClip(0f, y, 240f, 12f);
						this.apdat_.DrawNumImage(g, 74, JString.ValueOf(this.chipModel_.GetAttraction((this.mapchip_ == null) ? true : this.mapchip_.CheckIndoor())), valueX, y + 1 - AppData.ClampMax(scroll, 14), 0);
						this.apdat_.DrawNumImage(g, 74, JString.ValueOf(this.chipModel_.GetAttraction((this.mapchip_ == null) ? true : this.mapchip_.CheckIndoor()) + gain), valueX, y + 1 + 14 - AppData.ClampMax(scroll, 14), 0);
						g.ClearClip();
					}
					y = MyFormBase.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
					// From frame 60 a command appears. When ary1_ holds nothing beyond the kind
					// and the changes, a confirm command is shown; otherwise a command for further
					// results.
					if (this.frame_ >= 60)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						if (this.ary1_.Size() - 2 <= 0)
						{
							this.DrawCommand(g, "了解", 120, y, 2, true, 10, true);
						}
						else
						{
							this.DrawCommand(g, "さらに!!", 120, y, 2, true, 10, true);
						}
					}
				}
				GameView.AddTouch(2);
			}
			else
			{
				// Window types other than 16 and 22 are drawn by DrawOtherWindows.
				this.DrawOtherWindows(g);
			}
		}
	}
}
