/*
 * Moves the cursor or camera each frame from key-pad input, touch edge-scrolling or leftover touch
 * momentum; draws the top status bar and the bottom port info bar; and fills the depth-ordered
 * draw list for each map. The cursor cell lives in apdat_.save_.ints[4] and [5], and MoveCursor
 * shares cursorPressCnt_, touchCameraSpeed_, touchCameraDecimal_ and cursorHideWait_ across
 * frames. The two bar methods only read save data, time and season from apdat_, except that the
 * bottom bar can fire one-shot events while counting the boarding queue. MakeZObjects walks every
 * map and hands balloons, humans, ropes and dock lamps to apdat_.InsertGameObject. While it runs,
 * VIEW_W and VIEW_H are temporarily set to the current game size.
 */
using java.lang;

using kairo.unity.math;

namespace form
{
	public partial class GameForm : MyFormBase
	{
		/// <summary>
		/// Same as MoveCursor(true), so the key pad is read.
		/// </summary>
		public bool MoveCursor()
		{
			return MoveCursor(true);
		}
		/// <summary>
		/// Returns whether the cursor cell changed this frame, or true whenever touch momentum was
		/// applied. With key false, every key flag stays false, so only touch edge-scrolling and
		/// momentum can move anything.
		/// </summary>
		public bool MoveCursor(bool key)
		{
			int dx = 0;
			int dy = 0;
			int hSpeed;
			int vSpeed;
			// Speed grows with the number of consecutive frames a direction has been held. hSpeed
			// is the step for a straight move and vSpeed is the x step for a diagonal. For
			// example, a count of 10 gives a straight step of 6, or a diagonal of dx 8 and dy 4.
			if (this.cursorPressCnt_ <= 3)
			{
				hSpeed = 3;
				vSpeed = 4;
			}
			else if (this.cursorPressCnt_ <= 20)
			{
				hSpeed = 6;
				vSpeed = 8;
			}
			else
			{
				hSpeed = 12;
				vSpeed = 10;
			}
			// Each flag is true only when key is set and the canvas reports that key as held.
			bool isUp = key && this.canvas_.CheckKeyState(kairo.unity.ui.KAIROKeyPad.KEY_UP);
			bool isDown = key && this.canvas_.CheckKeyState(kairo.unity.ui.KAIROKeyPad.KEY_DOWN);
			bool isLeft = key && this.canvas_.CheckKeyState(kairo.unity.ui.KAIROKeyPad.KEY_LEFT);
			bool isRight = key && this.canvas_.CheckKeyState(kairo.unity.ui.KAIROKeyPad.KEY_RIGHT);
			bool autoScroll = false;
			// Touch edge-scrolling is considered only when no direction key is held.
			if (!isUp && !isDown && !isLeft && !isRight)
			{
				// Edge-scrolling runs only in the placement-style states, when
				// view_.CheckFirstTouch(17) passes, no track build is in progress and
				// touchBuildDrag_ is set.
				if ((state_ == STATE_DECK || state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD || state_ == STATE_DESTRUCT || state_ == STATE_GUIDE_ROOM || state_ == STATE_REPLACE) && view_.CheckFirstTouch(17) && !isBuildTrack_
				    && touchBuildDrag_)
				{
					int touchViewX = view_.lastTouchX;
					int touchViewY = view_.lastTouchY;
					int viewW = VIEW_W;
					// The bottom info bar is left out, so the bottom scroll zone sits just above
					// that bar rather than at the screen edge.
					int viewH = VIEW_H - BOTTOM_INFO_BAR;
					if (touchViewY < 48)
					{
						isUp = true;
					}
					// The right, bottom and left edge zones are 24 wide; the top zone is 48.
					if (touchViewX > viewW - 24)
					{
						isRight = true;
					}
					if (touchViewY > VIEW_Y + viewH - 24)
					{
						isDown = true;
					}
					if (touchViewX < 24)
					{
						isLeft = true;
					}
					// autoScroll routes the move through the clamped cursor-and-camera path below
					// instead of SetCursor.
					autoScroll = (isUp || isRight || isDown || isLeft);
				}
			}
			// Diagonals are tested first and move 2:1 in x to y to follow the isometric grid. With
			// vSpeed 8, right plus up gives dx 8 and dy -4. When opposite directions are both set,
			// the earlier branch wins, so up beats down and right beats left.
			if (isRight && isUp)
			{
				dx = vSpeed;
				dy = -vSpeed / 2;
			}
			else if (isRight && isDown)
			{
				dx = vSpeed;
				dy = vSpeed / 2;
			}
			else if (isLeft && isUp)
			{
				dx = -vSpeed;
				dy = -vSpeed / 2;
			}
			else if (isLeft && isDown)
			{
				dx = -vSpeed;
				dy = vSpeed / 2;
			}
			else if (isUp)
			{
				dy = -hSpeed;
			}
			else if (isDown)
			{
				dy = hSpeed;
			}
			else if (isRight)
			{
				dx = hSpeed;
			}
			else if (isLeft)
			{
				dx = -hSpeed;
			}
			// The cursor is captured before moving so that the result can report whether it
			// changed.
			int oldCX = this.apdat_.save_.ints[4];
			int oldCY = this.apdat_.save_.ints[5];
			// With no direction, the press counter resets so acceleration restarts on the next
			// press, and any touch momentum is applied.
			if (dx == 0 && dy == 0)
			{
				this.cursorPressCnt_ = 0;
				if (this.touchCameraSpeed_.GetX() != 0f || this.touchCameraSpeed_.GetZ() != 0f)
				{
					// Each frame the speed is added to the fractional accumulator, then divided by
					// 1.75, and a component under 0.5 is snapped to 0. Only the whole part of the
					// accumulator is moved, and the fraction is kept. For example, with the
					// accumulator at 0 and a speed of 3.5, the accumulator becomes 3.5 and the
					// speed 2.0. dx becomes 3 and the accumulator keeps 0.5.
					this.touchCameraDecimal_.Add(this.touchCameraSpeed_);
					this.touchCameraSpeed_.Set(this.touchCameraSpeed_.GetX() / 1.75f, this.touchCameraSpeed_.GetY() / 1.75f, this.touchCameraSpeed_.GetZ() / 1.75f);
					if (JMath.Abs(this.touchCameraSpeed_.GetX()) < 0.5f)
					{
						this.touchCameraSpeed_.SetX(0f);
					}
					if (JMath.Abs(this.touchCameraSpeed_.GetZ()) < 0.5f)
					{
						this.touchCameraSpeed_.SetZ(0f);
					}
					// The int cast truncates toward zero, so negative fractions are also carried
					// over to later frames.
					dx = (int)this.touchCameraDecimal_.GetX();
					dy = (int)this.touchCameraDecimal_.GetZ();
					this.touchCameraDecimal_.Add(-dx, 0f, -dy);
					// Placement states move the cursor. Every other state pans the camera
					// directly.
					if (state_ == STATE_DECK || state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD || state_ == STATE_DESTRUCT || state_ == STATE_GUIDE_ROOM || state_ == STATE_REPLACE)
					{
						this.SetCursor(this.apdat_.save_.ints[4] + dx, this.apdat_.save_.ints[5] + dy);
					} 
					else
					{
						this.SetCameraPosition(this.camX_ + dx, this.camY_ + dy);
					}
					// Once the momentum reaches zero, the hide wait is refilled. While momentum
					// remains in the main, catch, guide-room or map states, it is held at 0.
					if (this.touchCameraSpeed_.GetX() == 0f && this.touchCameraSpeed_.GetZ() == 0f)
					{
						this.cursorHideWait_ = CURSOR_HIDE_WAIT;
					}
					else if (state_ == STATE_MAIN || state_ == STATE_CATCH || state_ == STATE_GUIDE_ROOM || state_ == STATE_MAP)
					{
						this.cursorHideWait_ = 0;
					}
					// Returns early, so the moved check and hide-wait countdown below do not run
					// on momentum frames.
					return true;
				}
			} else
			{
				// A held direction raises the acceleration count. Momentum is cleared below, so
				// letting go after a key or edge move does not slide.
				this.cursorPressCnt_++;
				if (autoScroll)
				{
					// Edge-scrolling moves the cursor and camera by the same amount, both bounded
					// by map 0's view rectangle. The cursor is kept between viewX_ and right - 6,
					// and the camera is kept so the screen stays inside the map view.
					game.Map map = this.apdat_.maps_[0];
					int right = map.viewX_ + map.viewW_;
					int bottom = map.viewY_ + map.viewH_;
					this.apdat_.save_.ints[4] = main.AppData.Clamp(this.apdat_.save_.ints[4] + dx, map.viewX_, right - 6);
					this.apdat_.save_.ints[5] = main.AppData.Clamp(this.apdat_.save_.ints[5] + dy, map.viewY_, bottom - 6);
					this.camX_ = main.AppData.Clamp(this.camX_ + dx, map.viewX_, right - this.GetGameWidth());
					this.camY_ = main.AppData.ClampMin(this.camY_ + dy, map.viewY_);
					this.camY_ = main.AppData.ClampMax(this.camY_, bottom - this.GetGameHeight());
				} 
				else
				{
					this.SetCursor(this.apdat_.save_.ints[4] + dx, this.apdat_.save_.ints[5] + dy);
				}
				this.touchCameraSpeed_.Set(0f, 0f, 0f);
			}
			// Only the cursor cell counts. A camera-only pan does not count as moved.
			bool moved = oldCX != this.apdat_.save_.ints[4] || oldCY != this.apdat_.save_.ints[5];
			if (moved)
			{
				this.cursorHideWait_ = CURSOR_HIDE_WAIT;
			} 
			else
			{
				// With no movement, the hide wait counts down by one per call and stops at 0.
				this.cursorHideWait_ = main.AppData.ClampMin(this.cursorHideWait_ - 1, 0);
			}
			return moved;
		}
		
		/// <summary>
		/// Draws the top bar: a tiled background, two calendar counters, an hour clock, a season or
		/// night icon with a slide transition, and the money figure.
		/// </summary>
		public void UpdateOffscreenTopBar(kairo.unity.ui.Graphics g)
		{
			kairo.unity.ui.Font sFont = g.GetFont(null);
			// The larger of the left and right safe-area insets is halved to shift the content.
			// For example, insets of 44 and 0 give sax2 22 and dx 23.
			kairo.unity.type.Padding sa = this.view_.GetBezellessSafeArea();
			int sax = sa.Left;
			if (sax < sa.Right)
			{
				sax = sa.Right;
			}
			int sax2 = sax / 2;
			int dx = 1 + sax2;
			// Sprite entry [1] selects the image, and [4] and [5] are used as the sprite's width
			// and height.
			kairo.unity.ui.Image vImage = this.apdat_.resCom_.img[this.apdat_.resCom_.seb[5].GetSprite(0, 0)[1]];
			int[] vTopRect = this.apdat_.resCom_.seb[5].GetSprite(0, 0);
			// The first 26 px of the sprite form a left cap. The middle slice (width minus 28)
			// repeats across the screen, and the last 2 px form a right cap. For a 128-wide sprite
			// on a 240 screen, the slices are drawn at 26 and 126 at 100 wide, then at 226 at 14
			// wide, and the cap goes at 238.
			g.DrawImage(vImage, 0f, 0f, 0, 0, 26, vTopRect[5]);
			int tileX = 26;
			while(tileX < this.view_.GetGameWidth())
			{
				int width = main.AppData.Clamp(vTopRect[4] - 2 - 26, 1, this.view_.GetGameWidth() - tileX);
				g.DrawImage(vImage, tileX, 0f, 26, 0, width, vTopRect[5]);
				tileX += width;
			}
			g.DrawImage(vImage, this.view_.GetGameWidth() - 2, 0f, vTopRect[4] - 2, 0, 2, vTopRect[5]);
			// caX is the base x for the non-Japanese calendar layout, and the clock is also
			// positioned from it.
			int caX = sax2;
			// Outside Japanese, once the year display reaches 100 or more, the
			// calendar block moves right 10px to fit a wider year number.
			if (!Jp() && (100 <= this.apdat_.save_.ints[0] + 1))
			{
				caX = 10 + sax2;
			}
			
			// ints[0] + 1 and ints[1] + 1 are shown. The Japanese layout uses fixed positions and
			// the numeric overload with empty prefix and suffix, while the other layout passes the
			// number as a string and is positioned from caX.
			if (kairo.unity.util.Language.IsJapaneseStyleCalendar())
			{
				this.apdat_.resCom_.seb[25].DrawFrame(g, 49 + sax2, 7f, this.apdat_.resCom_.img, 0, -1);
				this.apdat_.DrawNumImage(g, 24, "", this.apdat_.save_.ints[0] + 1, "", 46 + sax2, 7, 0, 4);
			}
			else
			{
				this.apdat_.resCom_.seb[25].DrawFrame(g, 28 + sax2, 7f, this.apdat_.resCom_.img, 0, -1);
				this.apdat_.DrawNumImage(g, 24, (this.apdat_.save_.ints[0] + 1).ToString(), caX + 60, 7, 0, 4);
			}
			
			if (kairo.unity.util.Language.IsJapaneseStyleCalendar())
			{
				this.apdat_.resCom_.seb[25].DrawFrame(g, 83 + sax2, 7f, this.apdat_.resCom_.img, 1, -1);
				this.apdat_.DrawNumImage(g, 24, "", this.apdat_.save_.ints[1] + 1, "", 80 + sax2, 7, 0, 4);
			}
			else
			{
				this.apdat_.resCom_.seb[25].DrawFrame(g, caX + 66, 7f, this.apdat_.resCom_.img, 1, -1);
				this.apdat_.DrawNumImage(g, 24, (this.apdat_.save_.ints[1] + 1).ToString(), caX + 98, 7, 0, 4);
			}
			// The time is in seconds. The am/pm frame is 0 before 12 * 3600 and 1 after. The hour
			// is shown modulo 12, so 46800 s draws pm and 1, and noon draws 0. The minutes are
			// always drawn as "00", followed by separator frame 10.
			int sec = this.apdat_.GetTime();
			int hour = sec / 3600;
			int amPm = 1;
			if (sec < 12 * 3600)
			{
				amPm = 0;
			}
			this.apdat_.resCom_.seb[27].DrawFrame(g, caX + 100, 3f, this.apdat_.resCom_.img, amPm, -1);
			int wk = hour % 12;
			this.apdat_.DrawNumImage(g, 29, "", wk, "", caX + 115, 12, 0, 4);
			this.apdat_.DrawNumImage(g, 29, "00", caX + 119, 12);
			this.apdat_.resCom_.seb[29].DrawFrame(g, caX + 115, 12f, this.apdat_.resCom_.img, 10, -1);
			// int.MaxValue means no transition is running, and a single icon is drawn. Night
			// replaces the season with frame 4.
			if (this.seasonFrame_ == int.MaxValue)
			{
				int season = this.apdat_.GetSeason(this.apdat_.save_.ints[1]);
				if (this.apdat_.CheckNightTime())
				{
					season = 4;
				}
				this.apdat_.resCom_.seb[37].DrawFrame(g, dx, 0f, this.apdat_.resCom_.img, season, -1);
			}
			else
			{
				bool night = this.apdat_.CheckNightTime();
				// seasons[0] slides in from above (y - 24 to 0) and seasons[1] slides out downward
				// (0 to 24), both clipped to a 24×21 box. At night, the night icon comes in and
				// the season goes out, and the reverse happens by day.
				int[] seasons = new int[2];
				if (night)
				{
					seasons[0] = 4;
					seasons[1] = this.apdat_.GetSeason(this.apdat_.save_.ints[1]);
				}
				else
				{
					seasons[0] = this.apdat_.GetSeason(this.apdat_.save_.ints[1]);
					seasons[1] = 4;
				}
				g.SetClip(dx, 1f, 24f, 21f);
				// Incremented before use, so a transition started from 0 draws frames 1 to 15.
				this.seasonFrame_++;
				// The slide eases from 0 to 24 over 15 frames. After the last frame the
				// sentinel is restored, so the transition runs only once.
				int y = kairo.unity.graph.Graph.Easing(0, 24, 15, this.seasonFrame_, 50);
				this.apdat_.resCom_.seb[37].DrawFrame(g, dx, y - 24, this.apdat_.resCom_.img, seasons[0], -1);
				this.apdat_.resCom_.seb[37].DrawFrame(g, dx, y, this.apdat_.resCom_.img, seasons[1], -1);
				if (this.seasonFrame_ >= 15)
				{
					this.seasonFrame_ = int.MaxValue;
				}
				g.ClearClip();
			}
			// Money in lngs[0] is drawn white when zero or positive and red when negative. It is
			// right-aligned 8 px from the right edge using the measured string width.
			if (this.apdat_.save_.lngs[0] >= 0L)
			{
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
			} else
			{
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 0, 0));
			}
			string wkStr = YEN(this.apdat_.save_.lngs[0]);
			g.DrawString(wkStr, (this.view_.GetGameWidth() - 8) - sFont.StringWidthF(wkStr), 6f);
		}
		
		/// <summary>
		/// Draws the 22 px bottom bar through BeginTempRender and EndTempRender. Its content
		/// depends on the port state in ints[45].
		/// </summary>
		public void UpdateOffscreenBottomBar(kairo.unity.ui.Graphics g)
		{
			int sideSoftWidth = view_.GetSideSoftWidth();
			// The width is at least 240 plus both side bars, so the 240-unit design can always be
			// scaled with scaleX of 1 or more.
			int gameWidth = main.AppData.ClampMin(this.view_.GetGameWidth(), 240 + this.view_.GetSideSoftWidth() * 2);
			g = this.apdat_.BeginTempRender(g);
			int portState = apdat_.save_.ints[45];
			bool isSpecialInfoBar = false;
			if (portState != 0)
			{
				// The special bar is shown for every non-zero port state, except state 1 once
				// ints[43] has reached 100.
				if (portState != 1 || apdat_.save_.ints[43] < 100)
				{
					isSpecialInfoBar = true;
				}
			}
			// The country shown is ints[42], or GetNextPort() when the port state is 0. homePort
			// compares it with the start port.
			int countryId = apdat_.save_.ints[42];
			if (portState == 0)
			{
				countryId = apdat_.GetNextPort();
			}
			bool homePort = (countryId == apdat_.GetStartPort());
			string msg = null;
			// A message is set only for port states 1, 3, 5 and 6. Any other special state leaves
			// msg null and shows the flag and country name instead.
			if (isSpecialInfoBar)
			{
				if (portState == 1)
				{
					msg = "入港中";
				}
				if (portState == 3)
				{
					int queued = 0;
					game.Building gangway = apdat_.maps_[1].GetGangway(137, 1);
					if (gangway != null)
					{
						game.MapChip gangwayMapchip = gangway.mapchip_;
						java.util.Vector humans = apdat_.maps_[1].humans_[1];
						queued = 0;
						// Counts the passengers queued for boarding (queue type 5, with a queue
						// slot assigned). The count only happens when the gangway exists; without
						// it, queued stays 0.
						for (int ii = 0; ii < humans.Size(); ii++)
						{
							game.Human human = (game.Human)humans.ElementAt(ii);
							if (human.queueType_ == 5 && human.queueIndex_ != -1)
							{
								queued++;
							}
						}
						// Rendering has a side effect here. Event 236 runs once the queue reaches
						// 8 while bit 4 of ints[6] is set, and event 239 runs at 16 while ints[80]
						// is 1. Each runs only if CheckAlreadyEvent has not yet reported it.
						if (queued >= 8 && kairo.unity.util.BitUtil.Check(this.apdat_.save_.ints[6], 4) && !this.apdat_.CheckAlreadyEvent(236))
						{
							this.apdat_.ExecEvent(236, null, null);
						}
						if (queued >= 16 && this.apdat_.save_.ints[80] == 1 && !this.apdat_.CheckAlreadyEvent(239))
						{
							this.apdat_.ExecEvent(239, null, null);
						}
					}
					if (queued == 0)
					{
						msg = "乗船の受付中";
					} 
					else
					{
						// The count is formatted with StringUtil.FormatString(..., 2) and
						// substituted for <0> in the localized text.
						msg = LT("乗船 <0>人待ち", kairo.unity.util.StringUtil.FormatString(queued.ToString(), 2));
					}
				}
				if (portState == 5 || portState == 6)
				{
					msg = "出港中";
				}
			}
			int sideBackWidth = sideSoftWidth;
			// scaleX is the horizontal scale relative to the 240-unit design width. For example,
			// 480 inner pixels gives 2.0, so every x offset below is multiplied by it.
			float scaleX = (gameWidth - sideBackWidth * 2) / 240f;
			g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(0, 4, 43));
			g.DrawRect(sideBackWidth, this.view_.GetGameHeight() - 22, gameWidth - sideBackWidth * 2 - 1, 21f);
			// The right-hand artwork starts at 37 design units on the special bar and at 117 on
			// the normal one. Its frame is 0 at the home port and 1 elsewhere.
			if (isSpecialInfoBar)
			{
				this.apdat_.DrawSebScale(g, sideBackWidth + (int)(37f * scaleX), this.view_.GetGameHeight() - 22, this.apdat_.resGame_.seb[125], homePort ? 0 : 1, gameWidth - sideBackWidth * 2 - (int)(37f * scaleX), -1);
			} 
			else
			{
				this.apdat_.DrawSebScale(g, sideBackWidth + (int)(117f * scaleX), this.view_.GetGameHeight() - 22, this.apdat_.resGame_.seb[126], homePort ? 0 : 1, gameWidth - sideBackWidth * 2 - (int)(117f * scaleX), -1);
			}
			float dx = sideBackWidth + 1;
			float dy = this.view_.GetGameHeight() - 22 + 1;
			// The left panel is clipped to 116 units, or 36 on the special bar, and shows the day
			// or night frame of seb[103].
			float clipWidth = 116f * scaleX;
			float clipHeight = 20f;
			if (isSpecialInfoBar)
			{
				clipWidth = 36f * scaleX;
			}
			g.SetClip(dx, dy, clipWidth, clipHeight);
			int night = 0;
			if (this.apdat_.CheckNightTime())
			{
				night = 1;
			}
			this.apdat_.DrawSebScale(g, (int)dx, (int)dy, this.apdat_.resGame_.seb[103], night, (int)clipWidth, -1);
			g.ClearClip();
			if (isSpecialInfoBar)
			{
				// barX starts just past the clipped left panel, and barY is the top of the bar.
				float barX = dx + clipWidth + 1f;
				float barY = this.view_.GetGameHeight() - 22;
				// Without a message, the port flag (frame 0 home, 1 other) and the country name
				// are shown. With a message, the text is drawn instead, 11 units past the 36-unit
				// offset.
				if (msg == null)
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
					if (homePort)
					{
						this.apdat_.resGame_.DrawSeb(g, barX + 4f * scaleX, barY + 5f, 128, 0);
					} 
					else
					{
						this.apdat_.resGame_.DrawSeb(g, barX + 4f * scaleX, barY + 5f, 128, 1);
					}
					barX += 36f * scaleX;
					if (countryId != -1)
					{
						g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
						g.DrawStringBold(LF("10,,+1"), this.apdat_.countryData_[countryId].name_, barX + 25f * scaleX, barY + 6f, kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200), 2);
					}
				} 
				else
				{
					barX += 36f * scaleX;
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawStringBold(LF("10,,+1"), msg, barX + 11f * scaleX, barY + 6f, kairo.unity.ui.Graphics.GetColorOfRGB(200, 200, 200), 2);
				}
				// At the home port, the cruise plan is drawn. Entries of -1 are skipped. Each stop
				// is a 26-unit island icon, and an 11-unit arrow goes before each stop whose index
				// is not 0. With fewer than 3 stops, arrow frame 0 and extra gaps of 4 and 2 units
				// are used. For 2 stops at scaleX 1, the icons are drawn at barX + 64 and barX +
				// 107, with the arrow at barX + 92.
				if (homePort)
				{
					int stopCount = 0;
					for (int ii = 0; ii < this.apdat_.cruisePlan_.Length; ii++)
					{
						if (this.apdat_.cruisePlan_[ii] != -1)
						{
							stopCount++;
						}
					}
					float stopX = barX + 64f * scaleX;
					for (int ii = 0; ii < this.apdat_.cruisePlan_.Length; ii++)
					{
						if (this.apdat_.cruisePlan_[ii] != -1)
						{
							if (ii != 0)
							{
								this.apdat_.resGame_.DrawSeb(g, stopX, barY + 8f, 131, (stopCount >= 3) ? 1 : 0);
								stopX += 11f * scaleX;
								if (stopCount < 3)
								{
									stopX += 4f * scaleX;
								}
							}
							this.apdat_.resCom_.DrawSeb(g, stopX, barY + 2f, 101, this.apdat_.countryData_[this.apdat_.cruisePlan_[ii]].island_);
							stopX += 26f * scaleX;
							if (stopCount < 3)
							{
								stopX += 2f * scaleX;
							}
						}
					}
				} 
				else if (countryId != -1)
				{
					data.CountryData cnd = this.apdat_.countryData_[countryId];
					// Away from home, with a known country, sprite 130 is drawn at its own scaled
					// width starting near 170 design units.
					float rightX = sideBackWidth + 170f * scaleX;
					float rightY = barY + 15f;
					float rightWidth = apdat_.resGame_.seb[130].GetSprite(0, 0)[4] * scaleX;
					this.apdat_.DrawSebScale(g, (int)(rightX - 3f * scaleX), (int)(rightY - 2f), apdat_.resGame_.seb[130], 0, (int)rightWidth, -1);
				}
			} 
			else
			{
				// On the normal bar, the flag (frame 0 at the start port) gets overlay 129. The
				// country name and its island icon are placed at the right edge, 28 scaled units
				// in from the side bar.
				float barX = dx + clipWidth + 1f * scaleX;
				float barY = this.view_.GetGameHeight() - 22;
				g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
				if (countryId == apdat_.GetStartPort())
				{
					this.apdat_.resGame_.DrawSeb(g, barX + 4f * scaleX, barY + 6f, 128, 0);
				} 
				else
				{
					this.apdat_.resGame_.DrawSeb(g, barX + 4f * scaleX, barY + 6f, 128, 1);
				}
				this.apdat_.resGame_.DrawSeb(g, barX, barY + 1f, 129, 0);
				barX += 36f * scaleX;
				if (countryId != -1)
				{
					g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
					g.DrawStringBold(LF("10,-7,+1"), this.apdat_.countryData_[countryId].name_, barX + 33f * scaleX, barY + 6f, kairo.unity.ui.Graphics.GetColorOfRGB(60, 100, 200), 2);
					this.apdat_.resCom_.DrawSeb(g, gameWidth - sideBackWidth - 26f * scaleX - 2f * scaleX, barY + 2f, 101, this.apdat_.countryData_[countryId].island_);
				}
			}
			// Ends the temporary render started at the top of the method.
			g = this.apdat_.EndTempRender(g, 30);
		}

		public int[][] UpdateOffscreen()
		{
			return null;
		}

		/// <summary>
		/// Builds draw objects for each non-null map in apdat_.maps_, passing the same frontClips
		/// to each.
		/// </summary>
		public void MakeZObjects(int[] frontClips)
		{
			for (int map_num = 0; map_num < apdat_.maps_.Length; map_num++)
			{
				game.Map map = apdat_.maps_[map_num];
				if (map != null)
				{
					MakeZObjects(map, frontClips);
				}
			}
		}

		/// <summary>
		/// frontClips is an [x, y, w, h] rectangle used only to cull the dock lamps. Everything
		/// else is culled against the view.
		/// </summary>
		public void MakeZObjects(game.Map map, int[] frontClips)
		{
			// VIEW_W and VIEW_H are saved and replaced with the current game size for culling. The
			// finally block restores them even if drawing throws.
			int sVW = VIEW_W;
			int sVH = VIEW_H;
			try
			{
				VIEW_W = this.GetGameWidth();
				VIEW_H = this.GetGameHeight();
				bool night = (this.apdat_.CheckNightTime() && this.apdat_.IsTimeEffectEnable());
				bool spot = (this.apdat_.save_.ints[10] == 1);
				// cx and cy convert map draw coordinates into screen coordinates for the current
				// camera.
				int cx = -this.camX_;
				int cy = VIEW_Y - this.camY_;
				bool normalViewMode = (!this.sceneMode_);
				
				this.MakeZMapChips(map, frontClips);
				if (normalViewMode)
				{
					// A building's temporary balloon timer advances once per call. At its maximum,
					// the balloon is cleared and the map's update list is refreshed. Buildings
					// with no balloon, or whose viewFlag_ has neither bit 2 nor bit 4 set, are
					// skipped.
					for (int ii = 0; ii < map.updateBuildings_.Size(); ii++)
					{
						game.Building building = (game.Building)map.updateBuildings_.ElementAt(ii);
						game.MapChip mapChip = building.mapchip_;
						if (building.drawFukidashiNo_ != -1)
						{
							building.drawFukidashiTime_++;
							if (building.drawFukidashiTime_ >= building.drawFukidashiTimeMax_)
							{
								building.drawFukidashiNo_ = -1;
								map.UpdateBuildingList(building);
							}
						}
						if ((building.drawFukidashiNo_  == -1 && building.fukidashiNo_ == -1) || (mapChip.viewFlag_ & 6) == 0)
						{
							continue;
						}
						int mapX = mapChip.drawX_ + cx;
						int mapY = mapChip.drawY_ + cy;
						data.ChipModel chipModel = building.model_;
						int offsetY = -30 - building.GetHeight();
						if (chipModel.Check(2))
						{
							offsetY = -15;
						}
						int sizeWidth = chipModel.sizeWidth_;
						int sizeHeight = chipModel.sizeHeight_;
						// Centers the balloon over the footprint on the 22×11 isometric grid. For
						// a 2×1 model, x moves by -11 and y by -5, because integer division
						// truncates 5.5.
						mapX += -(sizeWidth - 1) * 22 / 2 + (sizeHeight - 1) * 22 / 2;
						mapY += -(sizeWidth - 1) * 11 / 2 - (sizeHeight - 1) * 11 / 2;
						if (building.drawFukidashiNo_ != -1)
						{
							int[] wkRect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[4], mapX + 22, mapY + 21 + offsetY, building.drawFukidashiNo_);
							if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, wkRect[0], wkRect[1], wkRect[2], wkRect[3]))
							{
								// The depth is type * 1000000000 + (deck + 1) * 50000000 - 100.
								// This sits at the top of the deck's depth band, just below the
								// next deck.
								this.apdat_.InsertGameObject(0, 0, 0, mapChip.map_.type_ * 1000000000 + mapChip.deck_ * 50000000 + 50000000 - 100, 4, building.drawFukidashiNo_, mapX + 22, mapY + 21 + offsetY, 0, building.drawFukidashiTime_);
							}
						} 
						else if (this.state_ == STATE_MAIN && building.fukidashiNo_ != -1)
						{
							int[] wkRect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[4], mapX + 22, mapY + 21 + offsetY, building.fukidashiNo_);
							if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, wkRect[0], wkRect[1], wkRect[2], wkRect[3]))
							{
								this.apdat_.InsertGameObject(0, 0, 0, mapChip.map_.type_ * 1000000000 + mapChip.deck_ * 50000000 + 50000000 - 100, 4, building.fukidashiNo_, mapX + 22, mapY + 21 + offsetY, 0, building.fukidashiTime_);
							}
						}
					}
				}
				this.errLine_ = 13;
				for (int ii = 0; ii < map.allHumans_.Size(); ii++)
				{
					game.Human human = (game.Human)map.allHumans_.ElementAt(ii);
					if (!human.draw_)
					{
						continue;
					}
					int[] wkCell = map.GetCellLocation((int)human.x_, (int)human.y_);
					game.MapChip underMapChip = map.GetMapChip(human.deck_, human.x_, human.y_);
					int underMapChipId = -1;
					if (underMapChip != null)
					{
						underMapChipId = underMapChip.GetModelId();
					}
					int[] wkRect = null;
					if (human.Visible())
					{
						// Humans standing on a chip whose model is 129 are not drawn.
						if (underMapChip == null || underMapChipId != 129)
						{
							// Characters 9 and 13 draw each paint part separately. info[0] picks
							// the resource: 4 selects resGame_, 5 selects resCom_, and any other
							// value selects resVehicle_ (character 9) or resBody_ (character 13).
							// An info[1] of -1 is overwritten in place with the loop index.
							if (human.characterIndex_ == 9)
							{
								int lightSide = 0;
								if (night)
								{
									lightSide = 1;
								}
								for (int ii2 = 0; ii2 < human.paintNum_; ii2++)
								{
									int[] info = human.paintInfo_[ii2];
									if (info[1] == -1)
									{
										info[1] = ii;
									}
									kairo.unity.ui.ResourceManager resource = this.apdat_.resVehicle_;
									if (info[0] == 4)
									{
										resource = this.apdat_.resGame_;
									}
									else if (info[0] == 5)
									{
										resource = this.apdat_.resCom_;
									}
									wkRect = this.apdat_.GetBRectSeb(resource.seb[info[3]], info[5], info[6], 0);
									// Keeps the part when its rectangle overlaps the view from (0,
									// VIEW_Y) of size VIEW_W × VIEW_H, with the edges counted as
									// inside.
									if (0 <= wkRect[0] + wkRect[2] && VIEW_Y <= wkRect[1] + wkRect[3] && VIEW_W >= wkRect[0] && VIEW_Y + VIEW_H >= wkRect[1])
									{
										this.apdat_.InsertGameObject(0, info[0], info[1], info[2], info[3], info[4], info[5], info[6], lightSide, info[8]);
									}
								}
								// The rope is drawn as sprite 107 every 9 px from 9 up to rope_,
								// excluding rope_ itself, so rope_ 30 gives 9, 18 and 27. When the
								// first script is 67, y shifts up by f[2] below deck f[1] and down
								// otherwise.
								if (human.rope_ > 0)
								{
									int[] info = human.paintInfo_[0];
									int x = human.drawX_ + cx + 4;
									int y = human.drawY_ - human.GetHeight() + cy;
									int[] f = human.GetFirstScript();
									if (f != null && f[0] == 67)
									{
										if (human.deck_ < f[1])
										{
											y -= f[2];
										}
										else
										{
											y += f[2];
										}
									}
									int[] mapOffset = human.map_.GetOffset();
									x += mapOffset[0];
									y += mapOffset[1];
									for (int jj = 9; jj < human.rope_; jj += 9)
									{
										wkRect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[107], x, y + jj, 0);
										if (0 <= wkRect[0] + wkRect[2] && VIEW_Y <= wkRect[1] + wkRect[3] && VIEW_W >= wkRect[0] && VIEW_Y + VIEW_H >= wkRect[1])
										{
											game.MapChip mc = human.map_.GetMapChip(human.map_.GetOpenDeck(), human.x_, human.y_);
											// The rope uses the open deck's chip depth + 13333
											// when a chip exists there, and otherwise the start of
											// the open deck's depth band.
											int depth = 1000000000 * human.map_.type_ + 50000000 * human.map_.GetOpenDeck();
											if (mc != null)
											{
												depth = mc.depth_ + 13333;
											}
											this.apdat_.InsertGameObject(0, 4, info[1], depth, 107, 0, x, y + jj, lightSide);
										}
									}
								}
							}
							else if (human.characterIndex_ == 13)
							{
								int lightSide = 0;
								if (night)
								{
									lightSide = 1;
								}
								for (int ii2 = 0; ii2 < human.paintNum_; ii2++)
								{
									int[] info = human.paintInfo_[ii2];
									if (info[1] == -1)
									{
										info[1] = ii;
									}
									kairo.unity.ui.ResourceManager resource = this.apdat_.resBody_;
									if (info[0] == 4)
									{
										resource = this.apdat_.resGame_;
									}
									else if (info[0] == 5)
									{
										resource = this.apdat_.resCom_;
									}
									wkRect = this.apdat_.GetBRectSeb(resource.seb[info[3]], info[5], info[6], 0);
									if (0 <= wkRect[0] + wkRect[2] && VIEW_Y <= wkRect[1] + wkRect[3] && VIEW_W >= wkRect[0] && VIEW_Y + VIEW_H >= wkRect[1])
									{
										this.apdat_.InsertGameObject(0, info[0], info[1], info[2], info[3], info[4], info[5], info[6], lightSide, info[8]);
									}
								}
							}
							else
							{
								// Other humans are culled once by their bounding rectangle, and
								// then all of their paint parts are inserted.
								wkRect = human.GetBoundingRect();
								if (0 <= wkRect[0] + wkRect[2] && VIEW_Y <= wkRect[1] + wkRect[3] && VIEW_W >= wkRect[0] && VIEW_Y + VIEW_H >= wkRect[1])
								{
									int isChild = 0;
									int lightSide = 0;
									if (night)
									{
										// At night a human is lit only when standing off any chip
										// or on a chip with flag 0x200 and without 8192. A sleeping
										// human is always lit when time effects are on.
										if (underMapChip == null || ((underMapChip.viewFlag_ & 0x200) != 0 && !underMapChip.Check(8192)))
										{
											lightSide = 1;
										}
									}
									if (this.apdat_.IsTimeEffectEnable() && human.state_ == game.Human.STATE_SLEEP)
									{
										lightSide = 1;
									}
									for (int ii2 = 0; ii2 < human.paintNum_; ii2++)
									{
										int[] info = human.paintInfo_[ii2];
										if (info[1] == -1)
										{
											info[1] = ii;
										}
										this.apdat_.InsertGameObject(isChild, info[0], info[1], info[2], info[3], info[4], info[5], info[6], lightSide);
									}
								}
							}
						}
					}
					underMapChip = map.GetMapChip(human.deck_, human.x_, human.y_);
					if (!this.sceneMode_)
					{
						// Balloons and the like/dislike icon are only added outside scene mode,
						// for flying humans or those on a chip with viewFlag_ bit 1024.
						if ((human.Check(game.Human.FLAG_FLY) || (underMapChip != null && (underMapChip.viewFlag_ & 1024) != 0)))
						{
						    // The icon shows while satisfaction frames remain or the human is
						    // focused, unless the character has the judge or kfamily flag. When
						    // shown, the balloon is raised 5 px to make room.
						    bool hateOrLikeIconEnable = ((human.addSatisfactionFrame_ > 0 || this.focus_ == human) && !human.GetCharacter().Check(data.Character.FLAG_JUDGE | data.Character.FLAG_KFAMILY));
						    if (human.drawFukidashiNo_  != -1)
						    {
						        int wkx = human.headCenterX_ + cx;
						        int wky = human.headTopY_ + cy - 2;
						        if (hateOrLikeIconEnable)
						        {
						            wky -= 5;
						        }
						        int offsetYWk = this.apdat_.GetFukidashiY(wky, human.drawFukidashiNo_, human.drawFukidashiTime_);
						        wkRect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[4], wkx, offsetYWk, human.drawFukidashiNo_);
						        if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, wkRect[0], wkRect[1], wkRect[2], wkRect[3]))
						        {
						            // The depth is the first paint part's depth + 50000000, one
						            // deck band above the human. The timer advances even when the
						            // balloon is culled, and it is cleared at its maximum.
						            this.apdat_.InsertGameObject(0, 0, human.order_, human.paintInfo_[0][2] + 50000000, 4, human.drawFukidashiNo_, wkx, wky, 0, human.drawFukidashiTime_);
						        }
						        human.drawFukidashiTime_++;
						        if (human.drawFukidashiTime_ >= human.drawFukidashiTimeMax_)
						        {
						            human.drawFukidashiNo_ = -1;
						        }
						    }
						    else if (human.fukidashiNo_ != -1 && human.fukidashiDelay_ <= 0 && this.state_ == STATE_MAIN && normalViewMode)
						    {
						        int wkx = human.headCenterX_ + cx;
						        int wky = human.headTopY_ + cy - 2;
						        if (hateOrLikeIconEnable)
						        {
						            wky -= 5;
						        }
						        int offsetYWk = this.apdat_.GetFukidashiY(wky, human.fukidashiNo_, human.fukidashiTime_);
						        wkRect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[4], wkx, offsetYWk, human.fukidashiNo_);
						        if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, wkRect[0], wkRect[1], wkRect[2], wkRect[3]))
						        {
						            this.apdat_.InsertGameObject(0, 0, human.order_, human.paintInfo_[0][2] + 50000000, 4, human.fukidashiNo_, wkx, wky, 0, human.fukidashiTime_);
						        }
						    }
						    if (hateOrLikeIconEnable)
						    {
						        int hateOrLikeX = human.headCenterX_ + cx;
						        int hateOrLikeY = human.headTopY_ + cy - 1 - 2;
						        wkRect = this.apdat_.GetBRectSeb(this.apdat_.resCom_.seb[94], hateOrLikeX, hateOrLikeY, 0);
						        // The culling box is widened by 10 px on each side for the icon.
						        if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, wkRect[0] - 10, wkRect[1], wkRect[2] + 20, wkRect[3]))
						        {
						            // The icon's id is map.type_ * 1000 + ii, which identifies the
						            // map and the human's index.
						            this.apdat_.InsertGameObject(0, 6, map.type_ * 1000 + ii, human.paintInfo_[0][2] + 50000000, 0, 0, hateOrLikeX, hateOrLikeY);
						        }
						    }
						}
					}
					if (human.type_ == game.Human.TYPE_WORKER)
					{
						// Dock lamps are drawn only for workers embarking or waiting to embark. They are
						// culled against frontClips, which must be non-null for them to appear.
						if (human.state_ == game.Human.STATE_EMBARK || human.state_ == game.Human.STATE_EMBARK_WAIT)
						{
							int[] wkLoc = human.map_.GetCellLocation((int)human.x_, (int)human.y_);
							int[] mapOff = human.map_.GetOffset();
							int wkLight = 0;
							// Lamps use the lit frame only at night when ints[68] is 1.
							if (this.apdat_.save_.ints[68] == 1 && this.apdat_.CheckNightTime())
							{
								wkLight = 1;
							}
							// The first lamp, sprite 85, sits 30 px right of and 7 px below the
							// cell's chip position. Its depth comes from the chip under the
							// worker.
							int[] wkPos = human.map_.GetMapChipPosition(human.deck_, wkLoc[0], wkLoc[1]);
							wkPos[0] = wkPos[0] + 22 + 8;
							wkPos[1] = wkPos[1] + 11 - 4;
							int x = wkPos[0] + mapOff[0] + cx;
							int y = wkPos[1] + mapOff[1] + cy;
							wkRect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[85], x, y, 0);
							if (frontClips != null && frontClips[0] <= wkRect[0] + wkRect[2] && frontClips[1] <= wkRect[1] + wkRect[3] && frontClips[0] + frontClips[2] >= wkRect[0] && frontClips[1] + frontClips[3] >= wkRect[1])
							{
								this.apdat_.InsertGameObject(0, 4, 0, underMapChip.GetDepth(wkPos[1]), 85, 0, x, y, wkLight);
							}
							// The second lamp, sprite 87, is placed 60 px right and 11 px up, and
							// is drawn only when a chip exists at that spot.
							wkPos = human.map_.GetMapChipPosition(human.deck_, wkLoc[0], wkLoc[1]);
							wkPos[0] = wkPos[0] + 22 + 36 + 2;
							wkPos[1] = wkPos[1] + 11 - 23 + 1;
							game.MapChip mc = human.map_.GetMapChip(human.deck_, wkPos[0], wkPos[1]);
							if (mc != null)
							{
								x = wkPos[0] + mapOff[0] + cx;
								y = wkPos[1] + mapOff[1] + cy;
								bool enableLampFrame = false;
								// The second lamp shows frame 0 only while waiting to embark, or embarking
								// after 40 frames, and only when every room on map 0 has at least
								// one human.
								if (human.state_ == game.Human.STATE_EMBARK_WAIT || (human.state_ == game.Human.STATE_EMBARK && human.frame_ >= 40))
								{
									enableLampFrame = true;
									// When map 0 has no rooms, the loop never runs and the flag
									// stays true.
									java.util.Vector buildings = this.apdat_.maps_[0].modelTypeTable_[data.ChipModel.TYPE_ROOM];
									for (int ii2 = 0; ii2 < buildings.Size(); ii2++)
									{
										game.Building building = (game.Building)buildings.ElementAt(ii2);
										if (building.humans_.Size() == 0)
										{
											enableLampFrame = false;
											break;
										}
									}
								}
								wkRect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[87], x, y, 0);
								if (frontClips != null && frontClips[0] <= wkRect[0] + wkRect[2] && frontClips[1] <= wkRect[1] + wkRect[3] && frontClips[0] + frontClips[2] >= wkRect[0] && frontClips[1] + frontClips[3] >= wkRect[1])
								{
									this.apdat_.InsertGameObject(0, 4, 0, mc.GetDepth(wkPos[1]), 87, (enableLampFrame) ? 0 : 1, x, y, wkLight);
								}
							}
						}
					}
				}
			}
			finally
			{
				// Restores the values saved before the try block.
				VIEW_W = sVW;
				VIEW_H = sVH;
			}
		}
	}
}
