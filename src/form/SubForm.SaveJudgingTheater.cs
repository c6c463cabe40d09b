/*
 * Draws three more SubForm screens and tears the form down. The save-or-photo chooser draws two
 * commands with touch areas. The guidebook shows a judge's exam over three pages: category bars,
 * the total with a row of stars, and a paged text report. It reads scores from list1_, per-item
 * frame counters from list2_ and report paging from list3_. The judge picker lays out the
 * candidates in list1_ and animates the selected one, and the theater dictionary shows one program
 * per page. Several screens advance counters while they draw, so drawing also ticks their
 * animations. Finish releases the loaded resources and then runs any pending delayed script.
 */
using System;

using kairo.unity.graph;

using kairo.unity.surface;

using kairo.unity.ui;

using kairo.unity.util;

using main;
using data;
using game;
using surface;

namespace form
{

public partial class SubForm : MyFormBase {

	private void DrawSaveJudgingTheater(Graphics g) {
		if(type_ == TYPE_SAVE_OR_PHOTO) {
			string s = "決定ｷｰでｹﾞｰﾑを保存します";
			// select_ chooses both the hint shown in the title and which of the two commands is
			// highlighted.
			if(select_ == 1) {
				s = "決定ｷｰで画面を撮影します";
			}
			int[] ret = DrawWindow(g, 218, 45, s, 8, 24, 21, 80, 0);

			int y = ret[WNDRET_BOTTOM]-17;
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			int[] rect = DrawCommand(g, "ゲームセーブ", 70, y, 2, select_ == 0, 6, select_ == 0);
			// The two touch codes differ only in the low bit, the same 131072|i pattern the judge
			// picker uses below.
			GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 131072);
			rect = DrawCommand(g, "画面を撮影", 170, y, 2, select_ == 1, 12, select_ == 1);
			GameView.AddTouch(g, 2, rect[0], rect[1], rect[2], rect[3], 131073);
		}
		else if(type_ == TYPE_GUIDEBOOK) {
			// The month is the stored value plus one, so a stored 0 shows as 1.
			string tt = LT("ｸﾙｰｽﾞﾗﾝｷﾝｸﾞ <0>月号", apdat_.save_.ints[1]+1);
			int flag = WNDFLAG_BOX;
			if((page_ == 0)) {
				flag = 0;
			}
			// Arrows and a page counter appear only on the report page, and only once its text has
			// more than one page. list3_ {1, 3} appends " 2/3".
			if((page_ == 2) && (list3_ != null) && (list3_[1] > 1)) {
				flag = flag | WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
				tt = tt+" "+(list3_[0]+1)+"/"+list3_[1];
			}
			int[] ret2 = DrawWindow(g, 205, 174, tt, 8, 24, 8, 80, flag);

			int x = ret2[WNDRET_BOX_LEFT]+10;
			int y = GetBoxHeaderY(ret2[WNDRET_BOX_TOP]);
			y += 2;

			apdat_.DrawHuman(g, x+10, y+13, 0, 0, 1, apdat_.characters_[apdat_.examChara_]);
			apdat_.resCom_.DrawSeb(g, x+20, y-4, 117);
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			if(page_ == 0) {
				g.DrawString("私が採点しました。", x+40, y);
			}
			else if(page_ == 1) {
				g.DrawString("今回の総合結果です。", x+40, y);
			}
			else {
				g.DrawString("個人的な感想です。", x+40, y);
			}
			// Content below the header restarts from 11 under the box top.
			y = ret2[WNDRET_BOX_TOP]+11;

			if(page_ == 0) {
				for(int i = 0; i < 4; i++) {
					// Each of the four category bands is 32 tall but placed 30 apart, so
					// neighbouring bands overlap by 2.
					int yy = ret2[WNDRET_BOX_TOP]+30*i;
					apdat_.DrawBox(g, ret2[WNDRET_BOX_LEFT], yy, ret2[WNDRET_BOX_RIGHT], yy+32);
					// 採点項目名
					apdat_.resCom_.DrawSeb(g, ret2[WNDRET_BOX_LEFT]+7, yy+3, 113, i);
					// 破線
					g.SetColor(Graphics.GetColorOfRGB(133, 207, 242));
					g.DrawLine(ret2[WNDRET_BOX_LEFT]+40, yy+2, ret2[WNDRET_BOX_LEFT]+40, yy+29, 1);
					// 採点バー
					if(apdat_.examMaxScore_[i] > 0) {
						int x1 = ret2[WNDRET_BOX_LEFT]+47;
						int y1 = yy+4;
						// Scales the max score so that 1500 maps to 129 pixels; a max of 750 gives
						// 64.
						int w = apdat_.examMaxScore_[i]*129/1500;
						// The empty bar is drawn as a left cap, a middle stretched to width w, and
						// a right cap.
						apdat_.resCom_.DrawSeb(g, x1, y1, 119, 0);
						int[] sp = apdat_.resCom_.seb[119].GetSprite(1, 0);
						g.DrawImage(apdat_.resCom_.img[sp[1]], x1+sp[6]+2, y1+sp[7], sp[2], sp[3], w, sp[5]);
						apdat_.resCom_.DrawSeb(g, x1+2+w, y1, 119, 2);
						// A score of -1 leaves the frame empty.
						if(list1_[i] != -1) {
							// Multiplying before dividing keeps precision; score 300 of max 750
							// with w 64 gives 25.
							w = list1_[i] * w / apdat_.examMaxScore_[i];
							if(w > 0) {
								sp = apdat_.resCom_.seb[118].GetSprite(i, 0);
								g.DrawImage(apdat_.resCom_.img[sp[1]], x1+sp[6], y1+sp[7], sp[2], sp[3], w, sp[5]);
							}
						}
						// 選択中項目の矢印
						if(i == select_) {
							// list2_[i] counts frames for this category and is passed as the step
							// to Graph.Easing for the arrow's x offset.
							int j = list2_[i]+1;
							apdat_.resCom_.DrawSeb(g, x1-5+Graph.Easing(-2, 0, 1, j, 0), y1+3, 22, 1);
						}
					}
					// 得点、前回の得点、変化アイコン
					int y2 = yy+17;
					if(apdat_.examMaxScore_[i] == 0) {
						// 「対象外」と記入
						g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
						g.DrawString(LF("10,,+1"), "審査の対象外でした", ret2[WNDRET_BOX_RIGHT]-10, y2, 4);
					}
					else {
						int x1 = ret2[WNDRET_BOX_LEFT]+47;
						// Up and down arrows need an earlier exam in this section and list2_[i]
						// above 0. They compare the new score with sectionLatestExam_.
						if(apdat_.sectionCount_[apdat_.examSection_] > 0) {
							if(list2_[i] > 0) {
								if(list1_[i] > apdat_.sectionLatestExam_[apdat_.examSection_][i]) {
									//↑
									apdat_.resCom_.DrawSeb(g, x1+2+10, y2+7+Graph.Easing(3, 0, 5, list2_[i]-1, 53), 124, 0);
								}
								else if(list1_[i] < apdat_.sectionLatestExam_[apdat_.examSection_][i]) {
									//↓
									apdat_.resCom_.DrawSeb(g, x1+2+10, y2+7+Graph.Easing(-3, 0, 5, list2_[i]-1, 53), 124, 1);
								}
							}
						}
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						// -1 prints nothing in the score slot.
						g.DrawString(LF("10,+6,+1"), (list1_[i] == -1)?"":LT("<0>点", list1_[i]), x1+60, y2, 4);
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(LF("10,,+1"), "前回", ret2[WNDRET_BOX_RIGHT]-10-42, y2, 4);
						g.SetColor(Graphics.GetColorOfRGB(60, 60, 60));
						// With no earlier exam in the section, a dash is shown in place of the
						// previous score.
						g.DrawString(LF("10,,+1"), (apdat_.sectionCount_[apdat_.examSection_] > 0)?LT("<0>点", apdat_.sectionLatestExam_[apdat_.examSection_][i]):LT(" - 点"), ret2[WNDRET_BOX_RIGHT]-10, y2, 4);
					}
				}
			}
			else if(page_ == 1) {
				// The last entries of list1_ and list2_ hold the total and its reveal state.
				int k = list1_.Length-1;
				y -= 2;

				apdat_.resCom_.DrawSeb(g, 120, y+16, 115);
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawStringBold(apdat_.save_.strs[0], 120, y, Graphics.GetColorOfRGB(60, 200, 100), 2);
				// frame2_/10%2 flips every 10 draws and alternates the two frames on each side;
				// frame2_ advances at the end of this page.
				apdat_.resCom_.DrawSeb(g, ret2[WNDRET_BOX_LEFT]+20, y+4, 123, frame2_/10%2);
				apdat_.resCom_.DrawSeb(g, ret2[WNDRET_BOX_RIGHT]-20, y+4, 123, 2+frame2_/10%2);
				y += 20;

				apdat_.resCom_.DrawSeb(g, 80, y, 112, apdat_.examSection_);
				y += 22;
				apdat_.resCom_.DrawSeb(g, 120, y-6, 114);

				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("合計", 95, y, 4);
				// A negative total is left undrawn.
				if(list1_[k] >= 0) {
					apdat_.DrawNumImage(g, 82, list1_[k], 140, y-2, 0, 4);
				}
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString("点", 146, y);

				// While list2_[k] is 1, sprite 62 plays from frame_ + 1 and stops drawing past its
				// last frame.
				if((list2_[k] == 1) && (frame_+1 < apdat_.resCom_.seb[62].GetMaxFrame())) {
					apdat_.resCom_.DrawSeb(g, 124, y+3, 62, frame_+1);
				}

				y += 20;
				// Five empty slots are drawn first, and filled ones are drawn over them.
				for(int i = 0; i < 5; i++) {
					x = 70+i*20+2;
					apdat_.resCom_.DrawSeb(g, x, y, 116, 0);
				}

				if(list2_[k] >= 1) {
					// ranks[0] is the number of sprite-116 stars; ranks[1] of 1 adds a sprite-110
					// one at position ranks[0]. prevRanks comes from greatestExamRank_ for the
					// section.
					int[] ranks = AppData.EXAM_RANK_PARAM[value3_];
					int[] prevRanks = AppData.EXAM_RANK_PARAM[apdat_.greatestExamRank_[apdat_.examSection_]];
					for(int i = 0; i < 6; i++) {
						// Slot i appears on frame i, so the stars come in one per draw.
						if(i > frame_) {
							continue;
						}
						x = 70+i*20+2;
						int y2 = y;
						// v is the number of frames since slot i appeared: the star is 2 higher on
						// its first frame, level on the second, 1 lower on the third, then at
						// rest.
						int v = frame_-i;
						if(v == 0) {
							y2-=2;
						}
						else if(v == 1) {
							y2 = y2;
						}
						else if(v == 2) {
							y2++;
						}
						else {
							y2 = y2;
						}
						if(i < ranks[0]) {
							apdat_.resCom_.DrawSeb(g, x, y2, 116, 1);
							if(v >= 3) {
								int[] sp = apdat_.resCom_.seb[116].GetSprite(1, 0);
								// tx sweeps from -15 to 63 over each 40 frames, two pixels a step.
								// A strip up to 2 wide, clamped to the sprite's width, is drawn in
								// render mode 1; at tx -1 only the strip [0, 1) is drawn.
								int tx = -15+(frame_ % 40)*2;
								int ex = AppData.Clamp(tx+2, 0, sp[4]-1);
								if(tx < 0) { tx = 0;}
								int w = ex-tx;
								if(w > 0) {
									g.SetRenderMode(1, 255, 255);
									g.DrawImage(apdat_.resCom_.img[sp[1]], x+sp[6]+tx, y+sp[7], sp[2]+tx, sp[3], w, sp[5]);
									g.SetRenderMode(0, 255, 0);
								}
								// The blinking marker goes on stars beyond the stored rank, and
								// only when the section has earlier exams.
								if(prevRanks[0] <= i) {
									if((frame_/10%2 == 0) && (apdat_.sectionCount_[apdat_.examSection_] > 0)) {
										apdat_.resCom_.DrawSeb(g, x-1, y-8, 47);
									}
								}
							}
						}
						if((i == ranks[0]) && (ranks[1] == 1)) {
							apdat_.resCom_.DrawSeb(g, x, y2, 110, 0);
							if(v >= 3) {
								int[] sp = apdat_.resCom_.seb[110].GetSprite(0, 0);
								int tx = -15+(frame_ % 40)*2;
								int ex = AppData.Clamp(tx+2, 0, sp[4]-1);
								if(tx < 0) { tx = 0;}
								int w = ex-tx;
								if(w > 0) {
									g.SetRenderMode(1, 255, 255);
									g.DrawImage(apdat_.resCom_.img[sp[1]], x+sp[6]+tx, y+sp[7], sp[2]+tx, sp[3], w, sp[5]);
									g.SetRenderMode(0, 255, 0);
								}
								// The extra star gets the marker when the stored rank had fewer
								// full stars, or the same number without the extra one.
								if(prevRanks[0] < ranks[0] || ((prevRanks[0] == ranks[0]) && (prevRanks[1] == 0))) {
									if((frame_/10%2 == 0) && (apdat_.sectionCount_[apdat_.examSection_] > 0)) {
										apdat_.resCom_.DrawSeb(g, x-1, y-8, 47);
									}
								}
							}
						}
					}
					y += 20;
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), AppData.EXAM_RANK_TEXT[value3_], 120, y, 2);
				}
				int mov = 0;
				if(list2_[k] >= 1) {
					// The animation starts 15 frames in and moves only once the total has begun to
					// reveal.
					mov = (frame_+15)%apdat_.resCom_.seb[122].GetMaxFrame();
				}
				apdat_.resCom_.DrawSeb(g, ret2[WNDRET_BOX_RIGHT]-16, ret2[WNDRET_BOX_BOTTOM]-10, 122, mov);
				apdat_.resCom_.DrawSeb(g, ret2[WNDRET_BOX_LEFT]+2, ret2[WNDRET_BOX_BOTTOM]-2, 111);
				apdat_.resCom_.DrawSeb(g, ret2[WNDRET_BOX_LEFT]+20, ret2[WNDRET_BOX_BOTTOM]-10, 120, mov);
				frame2_++;
			}
			if(page_ == 2) {
				if(textLay_ == null) {
					textLay_ = new TextLayout(false, true);
					// The text height is rounded down to whole 18-pixel lines, minus 2; 100 pixels
					// left below y gives (106 / 18) × 18 − 2 = 88.
					int h = ((ret2[WNDRET_BOX_BOTTOM]-y+6)/18)*18-2;
					textLay_.SetSize(ret2[WNDRET_BOX_RIGHT]-ret2[WNDRET_BOX_LEFT]-20, h);
					textLay_.SetColor(Graphics.GetColorOfRGB(7, 7, 7));
					textLay_.SetLineSpace(6);

					string t = string.Empty;
					try {
						// If the report cannot be built, a debug build shows a short error, and
						// any other build shows a fixed text signed with the judge's name.
						t = apdat_.CreateJudgeReport();
					}
					catch(Exception) {
						if(kairo.common.cfg.Config.DEBUG) {
							t = "　エラー";
						}
						else {
							t = LT("　実に興味深い経験が出来ました。\n　また次回来れたら良いなと思います。")+"\n<co=3c64c8>"+StringUtil.FormatString(apdat_.characters_[apdat_.examChara_].name_, 28)+"</co>";
						}
					}

					textLay_.SetText(t);
					textLay_.Flush();
					// list3_ is made only together with the layout, so the text and page count
					// persist until textLay_ is cleared again.
					list3_ = new int[2];
					list3_[0] = 0;
					// Pages of six 18-pixel lines, rounded up: height 120 gives 126 / 18 = 7 lines
					// and (7 + 5) / 6 = 2 pages.
					list3_[1] = (((textLay_.GetHeight()+6)/18)+5)/6;
				}
				// The text scrolls by list3_[0] pages of 6 × 18 pixels.
				textLay_.Draw(g, ret2[WNDRET_BOX_LEFT]+10, y, list3_[0]*18*6);
			}

			// The continue marker shows on page 0 once select_ passes the four categories, on page
			// 1 once the last list2_ entry is 2, and on page 2 always.
			if(((type_ == TYPE_GUIDEBOOK) && (page_ == 0) && (4 <= select_)) ||
				(((type_ == TYPE_GUIDEBOOK) && (page_ == 1) && (list2_[list2_.Length-1] == 2)) ||
				((type_ == TYPE_GUIDEBOOK) && (page_ == 2)))) {
				apdat_.resCom_.seb[8].Frame();
				apdat_.resCom_.seb[8].Draw(g, ret2[WNDRET_BOX_RIGHT]-10, ret2[WNDRET_BOX_BOTTOM]+2, apdat_.resCom_.img, -1);
			}

			// One touch area covers the full width from the box top down.
			GameView.AddTouch(g, 3, 0, ret2[WNDRET_BOX_TOP], view_.GetGameWidth(), view_.GetGameHeight(), 0, TouchOption.Create(2));
		}
		else if(type_ == TYPE_DISPATCH_SELECT) {
			const int boxHeight = 186;

			int flag = WNDFLAG_BOX;
			int[] ret2 = DrawWindow(g, 218, boxHeight, "審査員の選択", 8, 24, 21, 80, flag);

			int x = ret2[WNDRET_BOX_LEFT]+10;
			int y = GetBoxHeaderY(ret2[WNDRET_BOX_TOP]);
			int x2 = ret2[WNDRET_BOX_LEFT]+2;
			y = GetBoxHeaderY(ret2[WNDRET_BOX_TOP]);
			apdat_.DrawHuman(g, 40, y+14, 0, 0, 1, apdat_.characters_[16]);
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString("誰を派遣しますか？", 120, y, 2);

			y = ret2[WNDRET_BOX_TOP]+7;

			// The clip cuts off the event sprite's part above box top + 8.
			g.SetClip(0, ret2[WNDRET_BOX_TOP]+8, 240, 240);
			resEvents_[0].DrawSeb(g, ret2[WNDRET_BOX_LEFT]+12, ret2[WNDRET_BOX_TOP]-20, 0, 0);
			g.ClearClip();

			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			g.DrawLine(ret2[WNDRET_BOX_LEFT]+12, ret2[WNDRET_BOX_TOP]+8, ret2[WNDRET_BOX_LEFT]+12+177, ret2[WNDRET_BOX_TOP]+8, 1);

			y += 20;
			for(int i = 0; i < list1_.Length; i++) {
				// Each candidate gets an equal slice between the margins and is drawn at the
				// slice's centre.
				int[] xp = apdat_.GetEvenlyDivisionArea(ret2[WNDRET_BOX_LEFT]+20, ret2[WNDRET_BOX_RIGHT]-20, 0, i, list1_.Length);
				data.Character ch = apdat_.characters_[list1_[i]];
				int m = 3;
				int f = 0;
				if(select_ == i) {
					//見ている状態のときはアニメーションする
					m = 23;
					// The selected judge plays body animation 23; its frame is loopCounter_
					// divided by that animation's speed, wrapped at its frame count.
					f = (loopCounter_/AppData.BODY_PARAMS[m][1])%apdat_.resBody_.seb[m].GetMaxFrame();
				}
				int x3 = xp[0]+(xp[1]-xp[0])/2;
				int y3 = y+30;
				apdat_.DrawHuman(g, x3, y3, m, f, 1, ch);
				// The candidate index goes into the low bits of the touch code.
				GameView.AddTouch(g, 22, x3-30, y3-80, 60, 110, 131072|i);
				if(select_ == i) {
					apdat_.resCom_.DrawSeb(g, x3, y3-40+((loopCounter_%20)/5), 83, 3);//select
				}
			}
			// select_ must be a valid index into list1_ here.
			data.Character ch2 = apdat_.characters_[list1_[select_]];
			// codeId indexes greatestExamRank_, sectionCount_ and greatestExamScore_ and picks
			// label frame 4 + codeId.
			int codeId = ch2.id_-AppData.CHARA_JUDGEMENTS;
			y += 38;
			g.SetColor(Graphics.GetColorOfRGB(133, 207, 242));
			g.DrawLine(ret2[WNDRET_BOX_LEFT]+2, y, ret2[WNDRET_BOX_RIGHT]-3, y, 1);
			y += 6;
			apdat_.resCom_.DrawSeb(g, x+86+(Jp()?0:-5), y, 112, 4+codeId);
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString(LF("10,-15,+1"), "出身", 135, y);
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(LF("10,,+1"), apdat_.countryData_[ch2.hometown_].name_, ret2[WNDRET_BOX_RIGHT]-10, y, 4);
			y += 20;

			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString(LF("10,+5,+2"), "最高評価", x, y);
			x2 = x+85;
			int y2 = y-4;

			for(int i = 0; i < 5; i++) {
				int x3 = x2+i*18+2;
				apdat_.resCom_.DrawSeb(g, x3, y2, 116, 0);
			}

			// The same star scheme as the result page, timed by loopCounter_ and spaced 18 apart.
			int[] ranks = AppData.EXAM_RANK_PARAM[apdat_.greatestExamRank_[codeId]];
			int rank1 = ranks[0];
			int rank2 = ranks[1];
			for(int i = 0; i < 6; i++) {
				int x3 = x2+i*18+2;
				if(i < rank1) {
					apdat_.resCom_.DrawSeb(g, x3, y2, 116, 1);
					int[] sp = apdat_.resCom_.seb[116].GetSprite(1, 0);
					int tx = -15+(loopCounter_ % 40)*2;
					int ex = AppData.Clamp(tx+2, 0, sp[4]-1);
					if(tx < 0) { tx = 0;}
					int w = ex-tx;
					if(w > 0) {
						g.SetRenderMode(1, 255, 255);
						g.DrawImage(apdat_.resCom_.img[sp[1]], x3+sp[6]+tx, y2+sp[7], sp[2]+tx, sp[3], w, sp[5]);
						g.SetRenderMode(0, 255, 0);
					}
				}
				if((i == rank1) && (rank2 == 1)) {
					if(rank1 == 5) {
						x3 -= 2;
						y2++;
					}
					apdat_.resCom_.DrawSeb(g, x3, y2, 110, 0);
					int[] sp = apdat_.resCom_.seb[110].GetSprite(0, 0);
					int tx = -15+(loopCounter_ % 40)*2;
					int ex = AppData.Clamp(tx+2, 0, sp[4]-1);
					if(tx < 0) { tx = 0;}
					int w = ex-tx;
					if(w > 0) {
						g.SetRenderMode(1, 255, 255);
						g.DrawImage(apdat_.resCom_.img[sp[1]], x3+sp[6]+tx, y2+sp[7], sp[2]+tx, sp[3], w, sp[5]);
						g.SetRenderMode(0, 255, 0);
					}
				}
			}
			y += 16;
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			// A judge with no sections yet shows as unjudged; otherwise the best score is shown
			// out of 2000.
			if(apdat_.sectionCount_[codeId] == 0) {
				g.DrawString("未審査", ret2[WNDRET_BOX_RIGHT]-10, y, 4);
			}
			else {
				g.DrawString(apdat_.greatestExamScore_[codeId]+" / "+LT("", 2000), ret2[WNDRET_BOX_RIGHT]-10, y, 4);
			}

			y = GetBoxFooterY(ret2[WNDRET_BOX_BOTTOM]);
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			int[] cpos = DrawCommand(g, "審査を始める", 120, y, 2, true, 10, true);
			GameView.AddTouch(g, 2, cpos[0], cpos[1], cpos[2], cpos[3]);
		}
		else if(type_ == TYPE_THEATER_DICTIONARY) {
			int flag = WNDFLAG_BOX;
			// page_ indexes list1_, so the arrows appear only when there is more than one program.
			if(list1_.Length > 1) {
				flag |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
			}
			int[] ret2 = DrawWindow(g, 218, 158, "シアター辞典", 8, 24, 21, 80, flag, page_, list1_.Length);

			int x = ret2[WNDRET_BOX_LEFT]+10;
			int y = GetBoxHeaderY(ret2[WNDRET_BOX_TOP]);
			data.ItemData program = apdat_.itemData_[list1_[page_]];
			// A nonzero value in sysSave_ bins[7] means seen; exactly 1 also draws sprite 47 next
			// to the title.
			bool seen = (apdat_.sysSave_.bins[7][program.id_] != 0);
			data.BonusData bd = null;
			int bdId = -1;
			// 演目名
			int prog_id = program.data_[0][0];
			bdId = apdat_.GetTheaterBonusFromDancerId(prog_id);
			if(bdId != -1) {
				bd = apdat_.bonusData_[bdId];
			}
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString(LT("演目")+(page_+1), ret2[WNDRET_BOX_LEFT]+5, y);
			string infotext = program.name_;
			if(!seen) {
				infotext = "--------";
			}
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			g.DrawString(infotext, 130, y, 2);

			if(apdat_.sysSave_.bins[7][program.id_] == 1) {
				apdat_.resCom_.DrawSeb(g, ret2[WNDRET_BOX_LEFT]+10, ret2[WNDRET_BOX_TOP]+5, 47);
			}

			//演技描画
			y = ret2[WNDRET_BOX_TOP]+7;
			g.SetClip(ret2[WNDRET_BOX_LEFT]+10, 0, 87, 240);
			if(!seen) {
				// An unseen program is drawn with id -1, and its name is hidden above.
				apdat_.DrawTheater(g, 56, y+58, true, 0, true, -1, loopCounter_);
			}
			else {
				apdat_.DrawTheater(g, 56, y+58, true, 0, true, program.id_, loopCounter_);
			}
			g.ClearClip();

			y+=2;
			// Three cases follow: unseen, seen without a bonus, and seen with a bonus, which lists
			// its surrounding facility requirements.
			if(!seen) {
				// 未判明表記
				y += 24;
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString("この演目は", ret2[WNDRET_BOX_RIGHT]-55, y, 2);
				y += 16;
				g.DrawString("未発見です", ret2[WNDRET_BOX_RIGHT]-55, y, 2);
			}
			else if(bd == null) {
				y += 24;
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString("最初から設定", ret2[WNDRET_BOX_RIGHT]-55, y, 2);
				y += 16;
				g.DrawString("されています", ret2[WNDRET_BOX_RIGHT]-55, y, 2);
			}
			else {
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("シアターの周囲に", ret2[WNDRET_BOX_RIGHT]-10, y, 4);
				y += 18;
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				for(int j = 0; j < bd.aroundFacility_.Length; j++) {
					// Counts are printed only when above 1.
					if(bd.aroundFacility_[j][1] > 1) {
						g.DrawString(LT("<0>個", bd.aroundFacility_[j][1]), ret2[WNDRET_BOX_RIGHT]-10, y+j*16, 4);
					}
					g.DrawString(apdat_.chipModels_[bd.aroundFacility_[j][0]].name_, ret2[WNDRET_BOX_RIGHT]-65, y+j*16, 2);
				}
				// The closing line always moves down 50, however many facilities are listed.
				y += 50;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("があると発見", ret2[WNDRET_BOX_RIGHT]-10, y, 4);
			}

			y = GetBoxFooterY(ret2[WNDRET_BOX_BOTTOM]);
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString("発見したシアターの演目と条件", 120, y, 2);

			// list2_ is indexed by program id and grows by one on every draw, so it must cover
			// every program id.
			list2_[program.id_]++;
		}
	}

	public override bool Finish() {
		// Events are disposed from last to first and nulled. The chart is released only when both
		// the global flag and this form's own flag are set.
		base.Finish();
		if(resEvents_ != null) {
			for(int i = resEvents_.Length-1; i >= 0; i--) {
				if(resEvents_[i] != null) {
					resEvents_[i].Dispose();
				}
				resEvents_[i] = null;
			}
			resEvents_ = null;
		}
		if(AppData.releaseChartResource_ && makeChartResource_ && (apdat_.resChart_ != null)) {
			apdat_.resChart_.Dispose();
			apdat_.resChart_ = null;
		}

		//遅延イベント
		if(delayEvent_ != null) {
			//状態を再現
			apdat_.save_.ints[8] = delayEvent_.rideChara_;
			//実行
			apdat_.ExecuteScript(apdat_.GetDelayScript(delayEvent_.delayId_), true, delayEvent_.args_, delayEvent_.argi_, delayEvent_.line_);
		}

		// Before the delayed script runs, ints[8] is set back to rideChara_ so the script sees
		// that state.
		return true;
	}

	public override bool Resume() {
		base.Resume();
		return true;
	}
}
}
