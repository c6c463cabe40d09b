/*
 * Holds a category record: the id comes from the caller, and the name, icon and flag columns from
 * a tab-separated line. The ID constants number the nine categories 0 to 8, and ID_END is their
 * count.
 */
using System;

using kairo.unity.util;

using java.lang;

namespace data
{
	public class CategoryData : BaseData
	{
		public const int ID_ITEM	= 0;
		public const int ID_SERVICE	= 1;
		public const int ID_BUILD	= 2;
		public const int ID_LOT		= 3;
		public const int ID_FOOD	= 4;
		public const int ID_DRINK	= 5;
		public const int ID_BOOK	= 6;
		public const int ID_SMOKE	= 7;
		public const int ID_DANCER	= 8;
		public const int ID_END		= 9;

		public string		name_;
		public int			icon_;

		public const int FLAG_SALE	= 0x01;

		public CategoryData(int id, string src)
		{
			id_ = id;
			Load(src);
		}

		public void Load(string src)
		{
			int i = 0;
			string[] line = StringUtil.Split(src, "\t");
			name_			= line[i++];
			icon_			= JInteger.ParseInt(line[i++]);
			flag_			= JInteger.ParseInt(line[i++]);
		}
	}
}
