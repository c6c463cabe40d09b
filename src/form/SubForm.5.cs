using System;

namespace form
{
	public partial class SubForm : form.MyFormBase
	{
		// The type ids fill 32..57 around the literal ids the forms already use (1, 2, 6, 8, 14,
		// 16-18, 20-23, 25-31, 41, 43). The same values serve as pixel offsets, frame counts and
		// save slots in the drawing code: SPSET_LIST 40 and INDUSTRY_RESULT 57 make the type-22
		// result show at frame 97, INDUSTRY_SELECT 42 is the port country slot (save_.ints[42]),
		// OPEN_COUNTRY_SELECT 50 is a free save slot. The event ids 222, 223 and 228 are free
		// event rows; 223 is also a red component.
		public const int TYPE_SORT_MENU = 34;
		public const int TYPE_SPSET_LIST = 40;
		public const int TYPE_OPEN_COUNTRY_SELECT = 50;
		public const int TYPE_MOOD_TOP10 = 33;
		public const int TYPE_SAVE_OR_PHOTO = 49;
		public const int TYPE_LODGING_GROUP_LIST = 32;
		public const int TYPE_LODGING_LIST = 35;
		public const int TYPE_DICTIONARY = 44;
		public const int TYPE_THEATER_DICTIONARY = 52;
		public const int TYPE_INDUSTRY_SELECT = 42;
		public const int TYPE_INDUSTRY_RESULT = 57;
		public const int TYPE_COUNTRY_LIST = 47;
		public const int TYPE_COUNTRY = 36;
		public const int TYPE_START_COUNTRY_SELECT = 37;
		public const int TYPE_CRUISE_COUNTRY_SELECT = 38;
		public const int TYPE_CRUISE_PLAN = 39;
		public const int TYPE_CRUISE_PLAN_CHANGE = 45;
		public const int TYPE_PEOPLE = 46;
		public const int TYPE_GUIDEBOOK = 53;
		public const int TYPE_DISPATCH_SELECT = 48;
		public const int TYPE_EXCURSION_RESULT = 51;
		public const int TYPE_DIPLOMATIC_RELATIONS = 41;
		public const int EVENT_EXPL_CRUISEPLAN_FROM = 222;
		public const int EVENT_EXPL_CRUISEPLAN_TO = 223;
		public const int EVENT_COMPLETE_TOUR = 228;
		public static readonly string[] BUTTONSTR_HAI_IIE;
		public static int[][] configData_;
		public main.AppData apdat_;
		public kairo.unity.ui.Canvas canvas_;
		public kairo.unity.ui.FormManager formMan_;
		public int type_;
		public int x_;
		public int y_;
		public int result_;
		public int dialogId_;
		public int page_;
		public int mode_;
		public int select_;
		public int scrollValue_;
		public int frame_;
		public int frame2_;
		public int frame3_;
		public int loopCounter_;
		public int arg1_;
		public int arg2_;
		public int value1_;
		public int value2_;
		public int value3_;
		public int[] list1_;
		public int[] list2_;
		public int[] list3_;
		public int[] buildInfoPages_;
		public bool[] selectList_;
		public java.util.Vector ary1_;
		public java.util.Vector ary2_;
		public java.util.Vector ary3_;
		public bool link_;
		public long touchInvalidTime_;
		public bool makeChartResource_;
		public form.SubForm dialog_;
		public data.ChipModel chipModel_;
		public data.ItemData item_;
		public data.InvestData invest_;
		public data.Character chara_;
		public game.MapChip mapchip_;
		public game.Human human_;
		public game.DelayEvent delayEvent_;
		public kairo.unity.ui.TextLayout textLay_;
		public kairo.unity.ui.ResourceManager[] resEvents_;

		public SubForm() : base(4)
		{
			throw new NotImplementedException();
		}

		public SubForm(int type) : base(4)
		{
			throw new NotImplementedException();
		}

		public SubForm(int type, int a, int b) : base(4)
		{
			throw new NotImplementedException();
		}

		public static form.SubForm MakeDialog(string text)
		{
			throw new NotImplementedException();
		}

		public static form.SubForm MakeDialog(string text, string[] buttons)
		{
			throw new NotImplementedException();
		}

		public static form.SubForm MakeTalkForm(int talkId, string args)
		{
			throw new NotImplementedException();
		}

		public static form.SubForm MakeTalkForm(string talkText, string args)
		{
			throw new NotImplementedException();
		}

		public static form.SubForm MakeNews(int newsId, string args)
		{
			throw new NotImplementedException();
		}

		public static form.SubForm MakeEvent(string eventMsg, string args)
		{
			throw new NotImplementedException();
		}

		public static form.SubForm MakeWait(int frames)
		{
			throw new NotImplementedException();
		}

		public bool IsMenu()
		{
			throw new NotImplementedException();
		}

		public void ScrollControl(int count, int visible)
		{
			throw new NotImplementedException();
		}

		public void ScrollUpdate(int count, int visible)
		{
			throw new NotImplementedException();
		}

		public int[] FrameMenu()
		{
			throw new NotImplementedException();
		}

		public void _draw(kairo.unity.ui.Graphics g)
		{
			throw new NotImplementedException();
		}

		public void _draw2(kairo.unity.ui.Graphics g)
		{
			throw new NotImplementedException();
		}
	}
}
