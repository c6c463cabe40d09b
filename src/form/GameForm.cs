/*
 * Sets up the ship game screen and draws it each frame through an offscreen object built in Init
 * with three callbacks: a layout callback, a static pass (StaticRender) and a per-frame pass
 * (RenderGameScreen). StaticRender draws each map's z-sorted objects into that map's own mesh
 * manager and clears resetOffscreen_. RenderGameScreen calls RenderStatics only while that flag is
 * set, and ResetOffscreen is what sets it again. The per-frame pass places humans, moves the
 * static layers with the camera, and tiles the sea. It then queues build, cursor and attraction
 * overlays, draws the ship's shadow, and layers previews, smoke, road areas and icons above the
 * decks. Both passes overwrite the shared VIEW_W/VIEW_H and restore them in finally blocks, and
 * errLine_ records how far the last frame got.
 */
namespace form
{
    using kairo.unity.ui;
    using System;
    using kairo.unity.graphics;
    using kairo.unity.m3d4.util3d;
    using kairo.unity.math;
    using data;
    using java.util;
    using kairo.unity.util;
    using main;
    using kairo.unity.graph;
    using kairo.common.cfg;
    using panel;
    
    
    public partial class GameForm : MyFormBase
    {
        /// <summary>
        /// Singletons cached by the constructor; every drawing step below reads save data, maps and
        /// resources through apdat_.
        /// </summary>
        private main.AppData apdat_;
        private kairo.unity.ui.Canvas canvas_;
        private FormManager formMan_;
        public const int STATE_MAIN = 0;
        public const int STATE_BUILD = 1;
        public const int STATE_BUILD_ROAD = 2;
        public const int STATE_DESTRUCT = 3;
        public const int STATE_REPLACE = 4;
        public const int STATE_CATCH = 5;
        public const int STATE_DECK = 6;
        public const int STATE_GUIDE_ROOM = 7;
        public const int STATE_BUILD_STAIRWAY = 8;
        public const int STATE_MAP = 9;
        /// <summary>
        /// Holds one of the STATE_* constants; Init starts it at STATE_MAIN, and RenderGameScreen
        /// branches on it for cursor, overlays and icons.
        /// </summary>
        public int state_;
        public const int BOTTOM_INFO_BAR = 22;
        public const int VIEW_X = 0;
        /// <summary>
        /// Vertical screen offset of the game view: it is added to offsetY, and both the clip and
        /// the culling tests start at this row.
        /// </summary>
        public const int VIEW_Y = 24;
        private int buildNo_;
        /// <summary>
        /// Indexed [y][x]: the deck number whose chip occupies that cell, used to pick the chip
        /// from maps_[0].deck_ and to check that the cursor chip is on the expected deck.
        /// </summary>
        private int[][] buildPerDeck_;
        /// <summary>
        /// Indexed [y][x]; a false entry makes the build, destruct and replace cursor show icon 1.
        /// </summary>
        private bool[][] buildPermissions_;
        private int[][] buildPerInfo_;
        /// <summary>
        /// In build and replace states this counts 0..19 once per frame; in STATE_BUILD the cursor
        /// sprite shows while it is 10 or more and the model preview while it is below 10, so the
        /// two alternate every 10 frames.
        /// </summary>
        private int constructBlinkWait_;
        /// <summary>
        /// Indexed [y][x]; each true cell gets a highlight object while building, replacing, or
        /// before a road or destruct start point is chosen.
        /// </summary>
        private bool[][] buildAreaPermissions_;
        public int buildEffectX_;
        public int buildEffectY_;
        public int buildEffectWait_;
        private int buildTouchFrame_;
        private SubForm dialog_;
        private SubForm menu_;
        private int frame_;
        /// <summary>
        /// Camera position in map pixels; RenderGameScreen turns it into the screen offset (-camX_,
        /// VIEW_Y - camY_).
        /// </summary>
        public int camX_;
        public int camY_;
        /// <summary>
        /// Set to int.MaxValue by ResetOffscreen.
        /// </summary>
        private int qCamX_;
        private int qCamY_;
        private int qViewH_;
        public int beforeDeckState_;
        public int loopCounter_;
        private int destructRoadModel_;
        /// <summary>
        /// buildRoadStartX_ == -1 means no start cell has been picked yet; RenderGameScreen uses
        /// that test to choose between the area highlight and the road rectangle.
        /// </summary>
        private int buildRoadStartDeck_;
        private int buildRoadStartX_;
        private int buildRoadStartY_;
        /// <summary>
        /// replaceFromDeck_ != -1 enables the touch ring in STATE_REPLACE.
        /// </summary>
        private int replaceFromDeck_;
        private int replaceFromX_;
        private int replaceFromY_;
        private const int CURSOR_HIDE_WAIT = 40;
        private int cursorPressCnt_;
        /// <summary>
        /// While positive, and the form is not in a scene, the cursor chip marker and the cursor
        /// icon are drawn.
        /// </summary>
        private int cursorHideWait_;
        public game.Human focus_;
        public bool trackingFocus_;
        private int focusWait_;
        public game.Human catchHuman_;
        public game.MapChip catchMapChip_;
        private int catchFrame_;
        private int catchStartCursorX_;
        private int catchStartCursorY_;
        public const int SCR_EVENT = 0;
        public const int SCR_WAIT = 1;
        public const int SCR_SCENE = 2;
        public const int SCR_SPECIAL = 3;
        public java.util.Vector script_;
        public bool sceneMode_;
        public bool stop_;
        /// <summary>
        /// errFunc_ and errLine_ are only written as progress markers; ToString reports them next
        /// to state_.
        /// </summary>
        private int errFunc_;
        private int errLine_;
        public int seasonFrame_;
        public data.InvestData inviteInvest_;
        public game.Human guideHuman_;
        public int result_;
        public int excursionResultFikidashiFrame_;
        public int stairwayBuildX_;
        public int stairwayBuildY_;
        public int stairwayBuildInfo_;
        public int stairwayBuildModel_;
        public int deckBaloonTime_;
        private bool offPortAnchor_;
        private bool offStartPort_;
        private int offPort_;
        private string offText_;
        private long drawTime_;
        private long updateTime_;
        /// <summary>
        /// Zoom in percent; Init sets 100, and both render passes clamp it to GetScaleMin() through
        /// GetScaleMax() + PINCH_SACLE_PADDING.
        /// </summary>
        public int scale_;
        public int pinchScaleValue_;
        /// <summary>
        /// Lets pinch zoom go up to 40 percent past GetScaleMax() before the clamp pulls it back.
        /// </summary>
        public const int PINCH_SACLE_PADDING = 40;
        private kairo.unity.graphics.Offscreen offGameScreen_;
        /// <summary>
        /// While true, the next RenderGameScreen re-renders the statics; StaticRender sets it back
        /// to false.
        /// </summary>
        private bool resetOffscreen_;
        public bool buildTrackX_;
        public bool buildTrachY_;
        public bool isBuildTrack_;
        public int buildDownX_;
        public int buildDownY_;
        public bool buildLock_;
        public int touchBuildDragFrame_;
        public bool touchSkip_;
        public bool autoSave_;
        private int mapModeOffsstX_;
        private int mapModeOffsstY_;
        private int mapModeDeck_;
        private int mapModeCursorX_;
        private int mapModeCursorY_;
        private const int MINI_SIZE_W = 11;
        private const int MINI_SIZE_H = 6;
        private const int MINI_STEP_X = 6;
        private const int MINI_STEP_Y = 3;
        private const int MINI_MAP_X = 2;
        private const int MINI_MAP_Y = 2;
        private const int MINI_MAP_LX = 1;
        private const int MINI_MAP_LY = 2;
        private int guideRoomType_;
        private string guideRoomText_;
        private int guideRoomWait_;
        private const int GUIDEROOM_INVITE = 0;
        private const int GUIDEROOM_JUDGE = 1;
        public const int DLGID_TESTLIMIT = 100;
        private int drawMapChipCount_;
        private const int BUILDINFO_OK = 0;
        private const int BUILDINFO_NG = 1;
        private const int BUILDINFO_YET = 2;
        private const int BUILDINFO_NG_UPPER_RACK_SPACE = 3;
        private const int BUILDINFO_NG_PICTURE = 4;
        private const int BUILDINFO_NG_OUTDOOR = 5;
        private const int BUILDINFO_NG_ROOF = 6;
        private const int BUILDINFO_EXIST = 7;
        private const int BUILDINFO_WALL = 8;
        private const int BUILDINFO_EQUAL_PLACE = 9;
        internal bool touchDragCamera_;
        internal bool touchBuildDrag_;
        /// <summary>
        /// Six shadow vertices of three floats each (18 values) and six colours; the indices form
        /// two quads of two triangles each, bow-side and side-stern.
        /// </summary>
        private float[] shipShadowVertices_ = new float[18];
        private int[] shipShadowColors_ = new int[6];
        private int[] shipShadowIndicies_ = new int[]{0, 1, 3, 1, 4, 3, 1, 2, 4, 2, 5, 4};
        /// <summary>
        /// Buffer for up to 1024 map chips.
        /// </summary>
        private game.MapChip[] drawMapChips_ = new game.MapChip[1024];
        internal bool debug_ = true;
        private bool show_ = true;
        private int[] getBuildRoadRect_tmp = new int[4];
        internal kairo.unity.m3d4.util3d.Vector3D touchCameraSpeed_ = new kairo.unity.m3d4.util3d.Vector3D();
        internal kairo.unity.m3d4.util3d.Vector3D touchCameraDecimal_ = new kairo.unity.m3d4.util3d.Vector3D();
        internal kairo.unity.util.FastVector touchCameraPoint_ = new kairo.unity.util.FastVector();
        private int[] getScaleRange_tmp = new int[2];
        private int[] getBuildRoadLastLocation_result = new int[3];
        
        /// <summary>
        /// Passes 2 to the base form and caches the AppData, Canvas and FormManager singletons that
        /// all later methods use.
        /// </summary>
        public GameForm() : 
                base(2)
        {
            this.apdat_ = main.AppData.GetInstance();
            this.canvas_ = kairo.unity.ui.Canvas.GetInstance();
            this.formMan_ = FormManager.GetInstance();
            SubForm subForm = new SubForm();
            SubForm subForm2 = new SubForm();
            RankForm rankForm = new RankForm();
            game.DelayEvent delayEvent = new game.DelayEvent();
            game.Human human = new game.Human(null);
            game.Map map = new game.Map(0);
            game.MapChip mapChip = new game.MapChip(null);
            panel.MainPanel mainPanel = new panel.MainPanel();
            game.Deck deck = new game.Deck(null, 0, 0, 0);
            game.Building building = new game.Building(null);
        }
		
		/// <summary>
		/// Gives e.g. "GameForm:1,0,23" for state_ 1, errFunc_ 0 and errLine_ 23; because
		/// RenderGameScreen steps errLine_ through its stages, the last number shows where the last
		/// frame stopped.
		/// </summary>
		public override string ToString()
		{
		    return string.Concat(new object[]{
		        "GameForm:", 
		        this.state_, 
		        ",", 
		        this.errFunc_, 
		        ",", 
		        this.errLine_
		        });
		}
		
		/// <summary>
		/// Resets per-session values and creates the offscreen; base.Init runs first, and the
		/// offscreen is created last, after scale_ and state are set.
		/// </summary>
		public override bool Init()
		{
		    base.Init();
		    this.canvas_.DecideKeyState();
		    this.scale_ = 100;
		    this.pinchScaleValue_ = 120;
		    this.InitOffscreen();
		    this.menu_ = new SubForm(2, 5, 25);
		    // Save ints 4 and 5 hold the cursor position in map pixels; the cursor icon is later
		    // drawn at them plus the camera offset.
		    this.SetCursor(this.apdat_.save_.ints[4], this.apdat_.save_.ints[5]);
		    this.ChangeState(0);
		    this.script_ = new java.util.Vector();
		    this.seasonFrame_ = int.MaxValue;
		    this.beforeDeckState_ = -1;
		    // A saved zero in slot 18 is raised to 1, so that slot is at least 1 after Init.
		    if (this.apdat_.save_.ints[18] == 0)
		    {
		        this.apdat_.save_.ints[18] = 1;
		    }
		    this.deckBaloonTime_ = -1;
		    // The sea image is rebuilt only if a pattern array already exists; RenderGameScreen
		    // indexes imgSeaPattern_ directly, so it must be set before the first frame.
		    if (this.apdat_.imgSeaPattern_ != null)
		    {
		        this.apdat_.RedrawSeaImagePattern();
		    }
		    this.app_.SetOrientation(this.apdat_.sysSave_.ints[12]);
		    // Writes back the current value for key 393216, with 0 as the default when none is
		    // stored.
		    this.SetTouchValue(393216, this.GetTouchValue(393216, 0));
		    // The first delegate is the per-frame pass, the second the static pass, and the third
		    // reports the buffer layout.
		    this.offGameScreen_ = kairo.unity.graphics.Offscreen.CreateOffscreen(delegate(kairo.unity.ui.Graphics g, Offscreen offscreen)
		        {
		            return this.RenderGameScreen(g, offscreen);
		        }, delegate(kairo.unity.ui.Graphics g, Offscreen offscreen)
		        {
		            return this.StaticRender(g, offscreen);
		        }, delegate(out int width, out int height, out kairo.unity.ui.Image.Format format, out kairo.unity.ui.Image.Filter filterMode)
		        {
		            this.GameScreenLayout(out width, out height, out format, out filterMode);
		        }, 0, 1);
		    return true;
		}
		
		/// <summary>
		/// Forces the next frame to rebuild the statics. Camera caches are set to int.MaxValue so
		/// they cannot match a real position, and offPort_ is set to -1.
		/// </summary>
		public void ResetOffscreen()
		{
		    this.qCamX_ = this.qCamY_ = int.MaxValue;
		    this.offPort_ = -1;
		    this.resetOffscreen_ = true;
		}
		
		public void InitOffscreen()
		{
		}
		
		/// <summary>
		/// Reports the offscreen size as the game size scaled by 100/60 plus one pixel, e.g. a
		/// 960x540 game gives 960*100/60+1 = 1601 by 540*100/60+1 = 901, using point filtering and
		/// ARGB32.
		/// </summary>
		public void GameScreenLayout(out int width, out int height, out kairo.unity.ui.Image.Format format, out kairo.unity.ui.Image.Filter filterMode)
		{
		    width = this.view_.GetGameWidth() * 100 / 60 + 1;
		    height = this.view_.GetGameHeight() * 100 / 60 + 1;
		    filterMode = kairo.unity.ui.Image.Filter.Point;
		    format = kairo.unity.ui.Image.Format.ARGB32;
		    float scaleRatio = this.view_.GetScaleRatio() * this.scale_ / 100f;
		    if ((int)scaleRatio % 100 == 0)
		    {
		        filterMode = kairo.unity.ui.Image.Filter.Point;
		    }
		}
		
		/// <summary>
		/// Draws each non-null map's z-sorted objects into the mesh manager selected by its map
		/// index, so RenderGameScreen can later move each map's layer with
		/// SetMultiStaticsTransform.
		/// </summary>
		public bool StaticRender(kairo.unity.ui.Graphics g, Offscreen offscreen)
		{
		    this.apdat_.CheckNightTime();
		    this.apdat_.ClearZSortObjects();
		    // Clamp example: if GetScaleMin() were 50 and GetScaleMax() 200, a scale_ of 300
		    // becomes 240 and is applied through SetScale; a scale_ of 150 is left as it is.
		    int scale = main.AppData.Clamp(this.scale_, this.GetScaleMin(), this.GetScaleMax() + GameForm.PINCH_SACLE_PADDING);
		    if (scale != this.scale_)
		    {
		        this.SetScale(scale);
		    }
		    // VIEW_W/VIEW_H are shared values; they are switched to the game size for the pass and
		    // put back in finally even if drawing throws.
		    int savedViewW = VIEW_W;
		    int savedViewH = VIEW_H;
		    try
		    {
		        VIEW_W = this.GetGameWidth();
		        VIEW_H = this.GetGameHeight();
		        this.errLine_ = 6;
		        for (int mapIndex = 0; mapIndex < this.apdat_.maps_.Length; mapIndex++)
		        {
		            game.Map map = this.apdat_.maps_[mapIndex];
		            if (map == null)
		            {
		                continue;
		            }
		            g.SetCurrentMeshManager(mapIndex);
		            // The sort list is cleared per map so that each mesh manager receives only its
		            // own map's objects.
		            this.apdat_.ClearZSortObjects();
		            this.MakeZObjects(map, null);
		            this.apdat_.DrawZSortObjects(g, 1, -1);
		        }
		    }
		    finally
		    {
		        VIEW_W = savedViewW;
		        VIEW_H = savedViewH;
		    }
		    // Reached only when no exception escapes, so a failed static pass leaves
		    // resetOffscreen_ set and the statics are retried on the next frame.
		    this.resetOffscreen_ = false;
		    return true;
		}
		
		/// <summary>
		/// Draws one frame and returns true; it returns false without drawing when the offscreen
		/// already has content and this form is not the top form.
		/// </summary>
		public bool RenderGameScreen(kairo.unity.ui.Graphics g, Offscreen offscreen)
		{
		    if (!offscreen.IsEmpty && !this.apdat_.IsTopForm(this))
		    {
		        return false;
		    }
		    // Clears with transparent black, using the first three flags as false, true, false.
		    g.GLClear(false, true, false, kairo.unity.ui.Graphics.GetColorOfRGB(0, 0, 0, 0));
		    // These view-based sizes are what the finally block restores, not the values held
		    // before the call; VIEW_H excludes the VIEW_Y bar.
		    VIEW_W = this.view_.GetGameWidth();
		    VIEW_H = this.view_.GetGameHeight() - VIEW_Y;
		    int scale = main.AppData.Clamp(this.scale_, this.GetScaleMin(), this.GetScaleMax() + GameForm.PINCH_SACLE_PADDING);
		    if (scale != this.scale_)
		    {
		        this.SetScale(scale);
		    }
		    int savedViewW = VIEW_W;
		    int savedViewH = VIEW_H;
		    try
		    {
		        VIEW_W = this.GetGameWidth();
		        VIEW_H = this.GetGameHeight();
		        this.apdat_.CheckNightTime();
		        bool playing = !this.sceneMode_;
		        int clipHeight = VIEW_H;
		        // The layer after the last deck of map 0; the overlays drawn later go on this
		        // layer and then the next one.
		        int depthLayer = this.apdat_.maps_[0].deck_.Length;
		        this.errLine_ = 6;
		        // Map to screen offset: with camX_ 100 and camY_ 50, a map point (0,0) lands at
		        // (-100, -26).
		        int offsetX = -this.camX_;
		        int offsetY = VIEW_Y - this.camY_;
		        int humanOffsetX = -this.camX_;
		        int humanOffsetY = VIEW_Y - this.camY_;
		        for (int mapIndex = 0; mapIndex < this.apdat_.maps_.Length; mapIndex++)
		        {
		            game.Map map = this.apdat_.maps_[mapIndex];
		            if (map == null)
		            {
		                continue;
		            }
		            int[] mapOffset = map.GetOffset();
		            // An exception stops only the remaining humans of that map and is logged only
		            // when Config.PRINT is on; the other maps are still processed.
		            try
		            {
		                for (int humanIndex = 0; humanIndex < map.allHumans_.Size(); humanIndex++)
		                {
		                    game.Human human = (game.Human)map.allHumans_.ElementAt(humanIndex);
		                    // draw_ is cleared first, so invisible and off-screen humans stay
		                    // unmarked while their head position is still updated.
		                    human.draw_ = false;
		                    human.headCenterX_ = human.drawX_ + mapOffset[0];
		                    human.headTopY_ = human.drawY_ - human.GetHeight() - human.GetCharacter().height_ + mapOffset[1];
		                    if (!human.Visible())
		                    {
		                        continue;
		                    }
		                    // Each human gets an 80x85 box centred on x and starting 80 pixels
		                    // above its raised head; it is tested for overlap with the band from
		                    // VIEW_Y to VIEW_Y plus the game height.
		                    int left = (int)human.x_ + humanOffsetX + mapOffset[0] - 40;
		                    int top = (int)human.y_ + humanOffsetY + mapOffset[1] - human.GetHeight() - 80;
		                    int width = 80;
		                    int height = 85;
		                    // Flying humans are always prepared, even when their box is off
		                    // screen.
		                    if (human.Check(game.Human.FLAG_FLY) || 0 <= left + width && VIEW_Y <= top + height && this.GetGameWidth() >= left && VIEW_Y + this.GetGameHeight() >= top)
		                    {
		                        human.draw_ = true;
		                        human.UpdatePaintInfo(humanOffsetX, humanOffsetY);
		                    }
		                }
		            }
		            catch (Exception e)
		            {
		                if (Config.PRINT)
		                {
		                    kairo.unity.util.Log.Info(e);
		                }
		            }
		        }
		        for (int mapIndex = 0; mapIndex < this.apdat_.maps_.Length; mapIndex++)
		        {
		            game.Map map = this.apdat_.maps_[mapIndex];
		            if (map == null)
		            {
		                continue;
		            }
		            int[] mapOffset = map.GetOffset();
		            // Moves each map's pre-rendered static layer by the camera offset plus the
		            // map's own offset, without scale.
		            offscreen.SetMultiStaticsTransform(mapIndex, offsetX + mapOffset[0], offsetY + mapOffset[1], 0, 1f, 1f);
		        }
		        if (this.resetOffscreen_)
		        {
		            offscreen.RenderStatics();
		        }
		        this.apdat_.ClearZSortObjects();
		        game.MapChip cursorChip = this.GetCursorChip();
		        // Queues the dynamic z objects for the visible view rectangle (x, y, width,
		        // height).
		        this.MakeZObjects(new int[]{
		            0, 
		            VIEW_Y, 
		            VIEW_W, 
		            VIEW_H
		            });
		        this.errLine_ = 7;
		        this.errLine_ = 8;
		        MeshManager meshManager = g.GetMeshManager();
		        meshManager.SetDepthLayer(0);
		        meshManager.SetDepth(0, true);
		        // Save slot 38 divided by 100 picks the pattern and values of 3 or more fold back
		        // as 4 - n, so 0,1,2,3,4 map to 0,1,2,1,0; slot 10 equal to 0 forces pattern 0.
		        int seaPattern = this.apdat_.save_.ints[38] / 100;
		        if (seaPattern >= 3)
		        {
		            seaPattern = 4 - seaPattern;
		        }
		        if (this.apdat_.save_.ints[10] == 0)
		        {
		            seaPattern = 0;
		        }
		        int seaShift = this.apdat_.save_.ints[39];
		        int seaDrift = this.apdat_.save_.ints[44] + this.apdat_.save_.ints[56];
		        kairo.unity.ui.Image seaImage = this.apdat_.imgSeaPattern_[seaPattern];
		        // The 40000 bias keeps the numerator positive for ordinary camera values, so %
		        // gives an offset in 0..43 horizontally and 0..21 vertically. Example with shift
		        // and drift 0, camX_ 100 and camY_ 50: X = 19900 % 44 = 12 and Y = 20050 % 22 = 8,
		        // so tiling starts at (-32, 16).
		        int seaOffsetX = (40000 + seaShift * 2 + seaDrift * 2 - this.camX_ * 2) / 2 % 44;
		        int seaOffsetY = (40000 + seaShift - seaDrift + this.camY_ * 2) / 2 % 22;
		        int seaStartX = -44 + seaOffsetX;
		        int seaStartY = VIEW_Y - seaOffsetY;
		        int drawY = seaStartY;
		        // Tiles step by the image size and run 80 pixels past the game area; each tile is
		        // cut to the view rectangle by GetContainRect, and the source offset rect[0]-drawX
		        // skips the part that was cut off.
		        while (drawY < VIEW_Y + this.GetGameHeight() + 80)
		        {
		            for (int drawX = seaStartX; drawX < this.GetGameWidth() + 80; drawX += seaImage.GetWidth())
		            {
		                int[] rect = this.apdat_.GetContainRect(0, VIEW_Y, VIEW_W + 80, VIEW_H + 80, drawX, drawY, seaImage.GetWidth(), seaImage.GetHeight());
		                if (rect[2] <= 0 || rect[3] <= 0)
		                {
		                    continue;
		                }
		                g.DrawImage(seaImage, rect[0], rect[1], rect[0] - drawX, rect[1] - drawY, rect[2], rect[3]);
		            }
		            drawY += seaImage.GetHeight();
		        }
		        this.errLine_ = 14;
		        this.errLine_ = 15;
		        // Main and catch states show the cursor only on chips with flag 16; deck and
		        // stairway states hide it; build and replace keep it but advance the blink
		        // counter.
		        bool showCursor = cursorChip != null;
		        if (showCursor)
		        {
		            if (this.state_ == STATE_MAIN || this.state_ == STATE_CATCH)
		            {
		                if (!cursorChip.Check(16))
		                {
		                    showCursor = false;
		                }
		            }
		            else if (this.state_ == STATE_DECK)
		            {
		                showCursor = false;
		            }
		            else if (this.state_ == STATE_BUILD)
		            {
		                this.constructBlinkWait_ = (this.constructBlinkWait_ + 1) % 20;
		            }
		            else if (this.state_ == STATE_REPLACE)
		            {
		                this.constructBlinkWait_ = (this.constructBlinkWait_ + 1) % 20;
		            }
		            else if (this.state_ == STATE_BUILD_STAIRWAY)
		            {
		                showCursor = false;
		            }
		        }
		        this.errLine_ = 16;
		        bool showArea = this.apdat_.save_.ints[12] == 1;
		        showArea = true;
		        if (this.state_ == STATE_BUILD && this.apdat_.chipModels_[this.buildNo_].type_ == data.ChipModel.TYPE_FLOOR)
		        {
		            showArea = true;
		        }
		        if (showArea)
		        {
		            // The area highlight is drawn in build or replace, or in road or destruct
		            // before a start cell is chosen, because afterwards the road rectangle is
		            // drawn instead.
		            if (this.state_ == STATE_BUILD || this.state_ == STATE_REPLACE || (this.state_ == STATE_BUILD_ROAD && this.buildRoadStartX_ == -1 || this.state_ == STATE_DESTRUCT && this.buildRoadStartX_ == -1))
		            {
		                for (int y = 0; y < this.buildAreaPermissions_.Length; y++)
		                {
		                    for (int x = 0; x < this.buildAreaPermissions_[y].Length; x++)
		                    {
		                        if (!this.buildAreaPermissions_[y][x])
		                        {
		                            continue;
		                        }
		                        game.MapChip chip = this.apdat_.maps_[0].deck_[this.buildPerDeck_[y][x]].mapchips_[y][x];
		                        if (chip == null)
		                        {
		                            continue;
		                        }
		                        // Cells whose highlight bounds miss the view are skipped; visible
		                        // ones are queued with key 100*y+x, 100 above the deck depth, and
		                        // model 116 uses frame 4.
		                        int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[1], chip.drawX_ + offsetX, chip.drawY_ + offsetY, 0);
		                        if (0 <= rect[0] + rect[2] && VIEW_Y <= rect[1] + rect[3] && VIEW_W >= rect[0] && VIEW_Y + VIEW_H >= rect[1])
		                        {
		                            int sebNo = 1;
		                            int frame = 0;
		                            if (this.state_ == STATE_BUILD && this.buildNo_ == 116)
		                            {
		                                sebNo = 1;
		                                frame = 4;
		                            }
		                            this.apdat_.InsertGameObject(0, 4, 100 * y + x, chip.GetParent().depth_ + 100, sebNo, frame, chip.drawX_ + offsetX, chip.drawY_ + offsetY);
		                        }
		                    }
		                }
		            }
		        }
		        // && binds tighter than ||, so STATE_BUILD always qualifies and STATE_REPLACE only
		        // when buildNo_ is not -1.
		        if (this.state_ == STATE_BUILD || this.state_ == STATE_REPLACE && this.buildNo_ != -1)
		        {
		            if (this.apdat_.chipModels_[this.buildNo_].Check(262144) && cursorChip != null)
		            {
		                int border = 2;
		                game.Deck deck = this.apdat_.maps_[0].deck_[cursorChip.deck_];
		                int[] aroundRect = game.Building.GetAroundRect(this.apdat_.maps_[0], this.apdat_.chipModels_[this.buildNo_], cursorChip.deck_, cursorChip.xi_, cursorChip.yi_, 2);
		                for (int ay = 0; ay < aroundRect[3]; ay++)
		                {
		                    for (int ax = 0; ax < aroundRect[2]; ax++)
		                    {
		                        // Only a ring two cells wide is drawn; for a 7x7 area, rows and
		                        // columns 0, 1, 5 and 6 are drawn and the inner 3x3 block (2..4)
		                        // is skipped.
		                        if (border / 2 < ay && ay < aroundRect[3] - border && border / 2 < ax && ax < aroundRect[2] - border)
		                        {
		                            continue;
		                        }
		                        // Cells are centred on the cursor by subtracting half the area
		                        // size; those outside the deck's lot bounds, missing or empty are
		                        // skipped.
		                        int targetX = cursorChip.xi_ + ax - aroundRect[2] / 2;
		                        int targetY = cursorChip.yi_ + ay - aroundRect[3] / 2;
		                        if (targetY < deck.lotTop_ || deck.lotBottom_ - 1 < targetY || targetX < deck.lotLeft_ || deck.lotRight_ - 1 < targetX)
		                        {
		                            continue;
		                        }
		                        game.MapChip target = deck.mapchips_[targetY][targetX];
		                        if (target == null || target.IsEmptyChip())
		                        {
		                            continue;
		                        }
		                        // The power returned for the cell's place in the area becomes the
		                        // frame of sprite set 43.
		                        int power = game.Building.GetAttractionEffectPower(ax, ay, aroundRect[2], aroundRect[3]);
		                        int depth = target.depth_ + 100;
		                        this.apdat_.InsertGameObject(0, 4, target.yi_ * 100 + target.xi_, depth, 43, power, target.drawX_ + offsetX, target.drawY_ + offsetY);
		                    }
		                }
		            }
		        }
		        this.errLine_ = 17;
		        if (showCursor)
		        {
		            // Outside scene mode the marker needs cursorHideWait_ > 0, but in destruct,
		            // build, road and replace it is always drawn; in STATE_BUILD only during the
		            // upper half of the blink.
		            if (this.cursorHideWait_ > 0 && playing || (this.state_ == STATE_DESTRUCT || this.state_ == STATE_BUILD || this.state_ == STATE_BUILD_ROAD || this.state_ == STATE_REPLACE))
		            {
		                if (cursorChip != null)
		                {
		                    if (this.state_ != STATE_BUILD || this.constructBlinkWait_ >= 10)
		                    {
		                        int cursorSeb = 122;
		                        if (this.state_ == STATE_DESTRUCT)
		                        {
		                            cursorSeb = 2;
		                        }
		                        if (cursorChip != null)
		                        {
		                            // Depth: a chip under construction puts the marker at parent
		                            // depth + 39998, an empty space 100 below the deck, and
		                            // anything else 100 above it.
		                            int cursorDepth = cursorChip.GetParent().depth_;
		                            if (cursorChip.IsConstructing())
		                            {
		                                cursorDepth = cursorDepth + 40000 - 2;
		                            }
		                            else if (cursorChip.CheckSpace())
		                            {
		                                cursorDepth = cursorDepth - 100;
		                            }
		                            else
		                            {
		                                cursorDepth = cursorDepth + 100;
		                            }
		                            int cursorFrame = 0;
		                            if (cursorSeb == 122)
		                            {
		                                // The build marker (sprite set 122) advances one frame
		                                // every 4 loop ticks and wraps at its frame count; the
		                                // destruct marker uses set 2, frame 0.
		                                cursorFrame = this.loopCounter_ / 4 % this.apdat_.resGame_.seb[122].GetMaxFrame();
		                            }
		                            this.apdat_.InsertGameObject(0, 4, cursorChip.yi_ * 100 + cursorChip.xi_, cursorDepth, cursorSeb, cursorFrame, cursorChip.drawX_ + offsetX, cursorChip.drawY_ + offsetY);
		                            // When replacing with nothing picked yet, an extra sprite 132
		                            // frame 1 is put 5 pixels higher, just below the constructing
		                            // depth.
		                            if (this.state_ == STATE_REPLACE && this.buildNo_ == -1)
		                            {
		                                this.apdat_.InsertGameObject(0, 4, cursorChip.yi_ * 100 + cursorChip.xi_, cursorChip.GetParent().depth_ + 40000 - 1, 132, 1, cursorChip.drawX_ + offsetX, cursorChip.drawY_ + offsetY - 5);
		                            }
		                        }
		                    }
		                }
		            }
		        }
		        if (this.state_ == STATE_BUILD || this.state_ == STATE_BUILD_ROAD || this.state_ == STATE_REPLACE && this.replaceFromDeck_ != -1 || this.state_ == STATE_DESTRUCT && this.buildRoadStartX_ != -1)
		        {
		            // Pulsing ring: e.g. buildTouchFrame_ 0 gives touchFrame 14, zoom 1.1 +
		            // 14*0.02 = 1.38, and alpha eased from 128 toward 0 over 20 steps; the sprite
		            // is shifted by half its growth so it stays centred.
		            int touchFrame = (this.buildTouchFrame_ + 14) % 20;
		            int sebIndex = 0;
		            int spriteNo = 0;
		            if (this.state_ == STATE_DESTRUCT)
		            {
		                sebIndex = 2;
		                spriteNo = 1;
		            }
		            int[] sprite = this.apdat_.resGame_.seb[sebIndex].GetSprite(spriteNo, 0);
		            float zoom = 1.1f + touchFrame * 0.02f;
		            int alpha = kairo.unity.graph.Graph.Easing(128, 0, 20, touchFrame, 0);
		            int zoomWidth = (int)(sprite[4] * zoom);
		            int zoomHeight = (int)(sprite[5] * zoom);
		            game.MapChip effectChip = this.GetCursorChip();
		            // During road building or a destruct drag, the ring follows the last cell of
		            // the road rectangle instead of the cursor.
		            if (this.state_ == STATE_BUILD_ROAD || this.state_ == STATE_DESTRUCT && this.buildRoadStartX_ != -1)
		            {
		                effectChip = this.GetBuildRoadLast();
		            }
		            if (effectChip != null)
		            {
		                g.SetRenderMode(1, alpha);
		                int[] chipOffset = effectChip.map_.GetOffset();
		                this.apdat_.DrawSebScale(g, effectChip.drawX_ + offsetX + (sprite[4] - zoomWidth) / 2 + chipOffset[0], effectChip.drawY_ + offsetY + (sprite[5] - zoomHeight) / 2 + chipOffset[1], this.apdat_.resGame_.seb[sebIndex], spriteNo, zoomWidth, zoomHeight);
		                g.SetRenderMode();
		            }
		        }
		        this.errLine_ = 19;
		        // The clip starts at the view's top, so nothing draws over the top bar.
		        g.SetClip(0f, VIEW_Y, VIEW_W, clipHeight);
		        Seb.SetClip(0, VIEW_Y, VIEW_W, clipHeight);
		        // The remaining z objects are drawn in several passes with different masks and
		        // render modes, so this order decides what lies above the ship shadow.
		        this.apdat_.DrawZSortObjects(g, 0, 2048);
		        game.Map shipMap = this.apdat_.maps_[0];
		        int openDeck = shipMap.GetOpenDeck();
		        // Three hull points (bow, side, stern) come from the open deck and the map size,
		        // are converted to isometric positions, and are shifted by fixed pixel tweaks.
		        int bowX = (shipMap.GetWidthNum() + 1) / 2;
		        int bowY = shipMap.GetHeightNum() - 1 - openDeck * 2;
		        int sideX = shipMap.GetWidthNum() - 1;
		        int sideY = bowY - ((shipMap.GetWidthNum() + 1) / 2 - 3) * 2 - 2;
		        int sternX = shipMap.GetWidthNum() - 1;
		        int sternY = 1;
		        int bowIsoX, bowIsoY, sideIsoX, sideIsoY, sternIsoX, sternIsoY;
		        int[] iso = this.apdat_.GetIsometric(bowX, bowY);
		        bowIsoX = iso[0];
		        bowIsoY = iso[1];
		        iso = this.apdat_.GetIsometric(sideX, sideY);
		        sideIsoX = iso[0];
		        sideIsoY = iso[1];
		        iso = this.apdat_.GetIsometric(sternX, sternY);
		        sternIsoX = iso[0] + 6;
		        sternIsoY = iso[1] - 3;
		        int[] shipOffset = shipMap.GetOffset();
		        g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(255, 255, 255));
		        g.SetColor(kairo.unity.ui.Graphics.GetColorOfRGB(37, 24, 143));
		        int bowPosX = bowIsoX + offsetX + 2;
		        int bowPosY = bowIsoY + 11 + offsetY - 9;
		        int sidePosX = sideIsoX + 22 + offsetX;
		        int sidePosY = sideIsoY + offsetY - 1;
		        int sternPosX = sternIsoX + 22 - 1 + offsetX;
		        int sternPosY = sternIsoY + offsetY - 1;
		        // The top row of vertices is at the hull points, and the bottom row is 15 pixels
		        // lower; top colours have alpha 220 and bottom colours alpha 0, so the shadow
		        // fades downward.
		        float[] vertices = this.shipShadowVertices_;
		        vertices[0] = bowPosX + shipOffset[0];
		        vertices[1] = bowPosY + shipOffset[1];
		        vertices[3] = sidePosX + shipOffset[0];
		        vertices[4] = sidePosY + shipOffset[1];
		        vertices[6] = sternPosX + shipOffset[0] + 1;
		        vertices[7] = sternPosY + shipOffset[1];
		        vertices[9] = bowPosX + shipOffset[0];
		        vertices[10] = bowPosY + shipOffset[1] + 15;
		        vertices[12] = sidePosX + shipOffset[0];
		        vertices[13] = sidePosY + shipOffset[1] + 15;
		        vertices[15] = sternPosX + shipOffset[0] + 1;
		        vertices[16] = sternPosY + shipOffset[1] + 15;
		        int[] colors = this.shipShadowColors_;
		        colors[0] = kairo.unity.ui.Graphics.GetColorOfRGB(37, 24, 143, 220);
		        colors[1] = kairo.unity.ui.Graphics.GetColorOfRGB(37, 24, 143, 220);
		        colors[2] = kairo.unity.ui.Graphics.GetColorOfRGB(37, 24, 143, 220);
		        colors[3] = kairo.unity.ui.Graphics.GetColorOfRGB(37, 24, 143, 0);
		        colors[4] = kairo.unity.ui.Graphics.GetColorOfRGB(37, 24, 143, 0);
		        colors[5] = kairo.unity.ui.Graphics.GetColorOfRGB(37, 24, 143, 0);
		        // SetDepthFront is called before the polygon is drawn.
		        g.GetMeshManager().SetDepthFront();
		        g.DrawPolygons(null, vertices, null, colors, this.shipShadowIndicies_, null);
		        // Draws the objects whose mask has none of the bits of 2624, then mask 2 under
		        // render mode 1 with parameters 96 and 159, then restores render mode 0.
		        this.apdat_.DrawZSortObjects(g, 0, BitUtil.Off(-1, 2624));
		        g.SetRenderMode(1, 96, 159);
		        this.apdat_.DrawZSortObjects(g, 0, 2);
		        g.SetRenderMode(0, 255, 0);
		        // Later overlays go on the layer after the decks, and AppData is told that layer
		        // so its own drawing uses it.
		        g.GetMeshManager().SetDepthLayer(depthLayer);
		        this.apdat_.DrawZSortObjectsDepthLayer_ = depthLayer;
		        this.errLine_ = 20;
		        if (this.state_ == STATE_BUILD_STAIRWAY)
		        {
		            data.ChipModel stairwayModel = this.apdat_.chipModels_[this.stairwayBuildModel_];
		            // The stairwell grid starts one cell before the model's top-left corner, e.g.
		            // sizeWidth_ 3 and stairwayBuildX_ 10 give a start column of 10 - 2 - 1 = 7;
		            // the deck comes from save slot 37.
		            int stairwayStartX = this.stairwayBuildX_ - (stairwayModel.sizeWidth_ - 1) + -1;
		            int stairwayStartY = this.stairwayBuildY_ - (stairwayModel.sizeHeight_ - 1) + -1;
		            game.Map stairwayMap = this.apdat_.maps_[0];
		            game.Deck stairwayDeck = stairwayMap.deck_[this.apdat_.save_.ints[37]];
		            int[] stairwayOffset = stairwayMap.GetOffset();
		            int[][][] stairwell = game.Building.STAIRWAY_STAIRWELL;
		            for (int row = 0; row < stairwell.Length; row++)
		            {
		                for (int column = 0; column < stairwell.Length; column++)
		                {
		                    int cellX = stairwayStartX + column;
		                    int cellY = stairwayStartY + row;
		                    if (stairwell[row][column] == null)
		                    {
		                        continue;
		                    }
		                    int[] position = this.apdat_.GetIsometric(cellX, cellY);
		                    // Each non-null cell is raised by the deck height and moved by map and
		                    // camera offsets; it uses frame 1 only when stairwayBuildInfo_ and the
		                    // cell's NG result are both non-zero.
		                    position[1] -= stairwayMap.GetDeckHeight(stairwayDeck.deckNo_);
		                    position[0] += stairwayOffset[0] + humanOffsetX;
		                    position[1] += stairwayOffset[1] + humanOffsetY;
		                    int ng = this.GetStairwayNg(stairwayDeck.deckNo_, cellX, cellY, stairwell[row][column]);
		                    if (this.stairwayBuildInfo_ != 0 && ng != 0)
		                    {
		                        this.apdat_.resGame_.DrawSeb(g, position[0], position[1], 2, 1);
		                    }
		                    else
		                    {
		                        this.apdat_.resGame_.DrawSeb(g, position[0], position[1], 2);
		                    }
		                }
		            }
		        }
		        if (showCursor)
		        {
		            if (this.state_ == STATE_BUILD || this.state_ == STATE_REPLACE && this.buildNo_ != -1)
		            {
		                // The model preview shows in the lower half of the blink (below 10),
		                // alternating with the cursor marker; model 116 on an empty chip is shown
		                // as model 117.
		                if (this.constructBlinkWait_ < 10 && cursorChip != null)
		                {
		                    int cursorY = cursorChip.yi_;
		                    data.ChipModel model = this.apdat_.chipModels_[this.buildNo_];
		                    if (model.id_ == 116 && cursorChip.IsEmptyChip())
		                    {
		                        model = this.apdat_.chipModels_[117];
		                    }
		                    // A negative model frame is clamped to 0.
		                    int frame = main.AppData.ClampMin(model.frame_, 0);
		                    // Model 142 copies the frame of an existing 142 chip, or uses frame 1
		                    // when the chip above is a stairway at frame 10 or 11.
		                    if (model.id_ == 142)
		                    {
		                        if (cursorChip.GetModelId() == 142)
		                        {
		                            frame = cursorChip.GetFrame();
		                        }
		                        else if (0 <= cursorY - 1)
		                        {
		                            game.MapChip upperChip = cursorChip.map_.deck_[cursorChip.deck_].mapchips_[cursorChip.yi_ - 1][cursorChip.xi_];
		                            if (upperChip != null && upperChip.GetModelId() == STAIRWAY_MODEL)
		                            {
		                                if (upperChip.GetFrame() == 10 || upperChip.GetFrame() == 11)
		                                {
		                                    frame = 1;
		                                }
		                            }
		                        }
		                    }
		                    this.apdat_.DrawChipModel(g, model, cursorChip.drawX_ + offsetX, cursorChip.drawY_ + offsetY, false, frame, false);
		                }
		            }
		        }
		        this.errLine_ = 21;
		        this.errLine_ = 22;
		        // Objects for mask 577 are drawn on the deck overlay layer, and then the layer
		        // moves up by one for the count, smoke and road overlays.
		        this.apdat_.DrawZSortObjects(g, 0, 577);
		        depthLayer = depthLayer + 1;
		        g.GetMeshManager().SetDepthLayer(depthLayer);
		        this.apdat_.DrawZSortObjectsDepthLayer_ = depthLayer;
		        this.errLine_ = 23;
		        if (this.state_ == STATE_BUILD)
		        {
		            data.ChipModel buildModel = this.apdat_.chipModels_[this.buildNo_];
		            // For models with flag 32, the owned count from haveChipModels_ is drawn 55
		            // pixels right of and 14 pixels above the cursor chip.
		            if (cursorChip != null && buildModel.Check(32))
		            {
		                this.apdat_.DrawNumImage(g, 71, ":", this.apdat_.haveChipModels_[buildModel.id_], string.Empty, cursorChip.drawX_ + 44 + 11 + offsetX, cursorChip.drawY_ - 14 + offsetY, 2, 4);
		            }
		        }
		        this.errLine_ = 24;
		        this.errLine_ = 26;
		        // The loop runs backwards so RemoveElementAt does not skip the next entry. Each
		        // smoke is x, y and frame; a negative frame is not drawn but still counts up, so
		        // frame -3 waits three frames. The entry is removed when the frame reaches the
		        // sprite set's frame count.
		        for (int smokeIndex = this.apdat_.destructSmokes_.Size() - 1; smokeIndex >= 0; smokeIndex--)
		        {
		            int[] smoke = (int[])this.apdat_.destructSmokes_.ElementAt(smokeIndex);
		            if (smoke[2] >= 0)
		            {
		                int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[5], smoke[0] + offsetX, smoke[1] + offsetY, smoke[2]);
		                if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
		                {
		                    this.apdat_.resGame_.seb[5].DrawFrame(g, smoke[0] + offsetX, smoke[1] + offsetY, this.apdat_.resGame_.img, smoke[2], -1);
		                }
		            }
		            smoke[2]++;
		            if (smoke[2] >= this.apdat_.resGame_.seb[5].GetMaxFrame())
		            {
		                this.apdat_.destructSmokes_.RemoveElementAt(smokeIndex);
		            }
		        }
		        this.errLine_ = 27;
		        this.errLine_ = 29;
		        if (this.state_ == STATE_BUILD_ROAD || this.state_ == STATE_DESTRUCT && this.buildRoadStartX_ != -1)
		        {
		            // The road rectangle is x, y, width and height in cells; each cell is raised
		            // by the start deck's height and drawn as frame 5 of sprite set 43 if it
		            // overlaps the view.
		            int[] roadRect = this.GetBuildRoadRect();
		            if (roadRect != null)
		            {
		                int deckHeight = this.apdat_.maps_[0].GetDeckHeight(this.buildRoadStartDeck_);
		                int roadOffsetX = offsetX;
		                int roadOffsetY = offsetY - deckHeight;
		                for (int roadY = 0; roadY < roadRect[3]; roadY++)
		                {
		                    for (int roadX = 0; roadX < roadRect[2]; roadX++)
		                    {
		                        int[] roadIso = this.apdat_.GetIsometric(roadRect[0] + roadX, roadRect[1] + roadY);
		                        int drawPosX = roadIso[0] + this.apdat_.maps_[0].offset_[0] + roadOffsetX;
		                        int drawPosY = roadIso[1] + this.apdat_.maps_[0].offset_[1] + roadOffsetY;
		                        int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[43], drawPosX, drawPosY, 5);
		                        if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
		                        {
		                            this.apdat_.resGame_.seb[43].DrawFrame(g, drawPosX, drawPosY, this.apdat_.resGame_.img, 5, -1);
		                        }
		                    }
		                }
		            }
		        }
		        this.errLine_ = 30;
		        // Effects are passed the camera position (the negated offset) and are skipped in
		        // scene mode.
		        if (playing)
		        {
		            this.apdat_.DrawEffect(g, -offsetX, -offsetY);
		        }
		        this.errLine_ = 31;
		        // The focus marker sits above the focused human's head, but only when this form is
		        // on top, the camera is not tracking it and no scene is playing.
		        if (this.apdat_.IsTopForm(this) && !this.trackingFocus_ && playing && this.focus_ != null)
		        {
		            this.apdat_.resCom_.DrawSeb(g, this.focus_.paintInfo_[0][5] - 17, this.focus_.headTopY_ + offsetY + 8, 1, 0);
		        }
		        if (this.apdat_.IsTopForm(this) && this.cursorHideWait_ > 0 && !this.trackingFocus_ && playing && this.state_ != STATE_DECK)
		        {
		            int cursorIcon = 0;
		            if (this.state_ == STATE_BUILD || this.state_ == STATE_DESTRUCT || this.state_ == STATE_REPLACE)
		            {
		                // Icon 1 marks a cell that cannot be used: no chip, a chip on a different
		                // deck from buildPerDeck_, or a false buildPermissions_ entry; a running
		                // build effect forces icon 0.
		                if (cursorChip == null || this.buildPerDeck_[cursorChip.yi_][cursorChip.xi_] != cursorChip.deck_ || !this.buildPermissions_[cursorChip.yi_][cursorChip.xi_])
		                {
		                    cursorIcon = 1;
		                }
		            }
		            if (this.state_ == STATE_BUILD && this.buildEffectWait_ > 0)
		            {
		                cursorIcon = 0;
		            }
		            if (this.state_ == STATE_GUIDE_ROOM)
		            {
		                if (cursorChip == null)
		                {
		                    cursorIcon = 1;
		                }
		                else
		                {
		                    data.ChipModel model = cursorChip.GetModel();
		                    game.Building building = cursorChip.GetBuilding();
		                    if (model.type_ != data.ChipModel.TYPE_ROOM)
		                    {
		                        // Guide mode allows only rooms whose building has no
		                        // invitation (inviteInvestId_ == -1); anything else shows icon 1.
		                        cursorIcon = 1;
		                    }
		                    else if (building.inviteInvestId_ != -1)
		                    {
		                        cursorIcon = 1;
		                    }
		                }
		            }
		            if (this.state_ != STATE_BUILD_STAIRWAY)
		            {
		                this.apdat_.resCom_.DrawSeb(g, this.apdat_.save_.ints[4] + offsetX, this.apdat_.save_.ints[5] + offsetY, 35, cursorIcon);
		            }
		        }
		        this.errLine_ = 32;
		        Seb.ClearClip();
		        g.ClearClip();
		    }
		    finally
		    {
		        VIEW_W = savedViewW;
		        VIEW_H = savedViewH;
		        // Resetting the depth layer to -1 makes later AppData draws leave the overlay
		        // layer even when this frame threw.
		        this.apdat_.DrawZSortObjectsDepthLayer_ = -1;
		    }
		    return true;
		}
    }
}
