/*
 * Holds one affinity record read from a tab-separated line and maps a region and a gender to an
 * affinity id. Ids 0 to 7 pair each region with male and then female, and 8 to 10 are age groups.
 */
using kairo.unity.util;

using java.lang;

namespace data
{
	public class AffinityData : BaseData
	{
		public string	name_;
		public int		area_;
		public int		gender_;

		public AffinityData(int id, string src)
		{
			Load(id, src);
		}

		public void Load(int id, string src)
		{
			this.id_ = id;

			int i = 0;
			// Columns are name, area and gender, in that order; the id comes from the caller, not
			// the line.
			string[] line = StringUtil.Split(src, "\t");
			name_	= line[i++];
			area_	= JInteger.ParseInt(line[i++]);
			gender_	= JInteger.ParseInt(line[i++]);
		}

		public const int ID_EAST_MALE	= 0;
		public const int ID_EAST_FEMALE	= 1;
		public const int ID_WEST_MALE	= 2;
		public const int ID_WEST_FEMALE	= 3;
		public const int ID_NORTH_MALE	= 4;
		public const int ID_NORTH_FEMALE= 5;
		public const int ID_SOUTH_MALE	= 6;
		public const int ID_SOUTH_FEMALE= 7;
		public const int ID_AGE_YOUNG	= 8;
		public const int ID_AGE_MIDDLE	= 9;
		public const int ID_AGE_OLD		= 10;
		public const int ID_END			= 11;

		/// <summary>
		/// Adds the gender to the region's male id: area 2 with gender 1 gives 4 + 1 = 5. Any area
		/// other than 0, 1 or 2 falls to the south ids.
		/// </summary>
		public static int GetAffinity(int area, int gender)
		{
			if(area == 0) { return ID_EAST_MALE + gender; }
			if(area == 1) { return ID_WEST_MALE + gender; }
			if(area == 2) { return ID_NORTH_MALE + gender; }
			return ID_SOUTH_MALE + gender;
		}

		public static readonly int[][] GENDER_SEPARATE_LIST = new int[][]
		{
			new int[] { 0, 1 },
			new int[] { 2, 3 },
			new int[] { 4, 5 },
			new int[] { 6, 7 }
		};
	}
}
