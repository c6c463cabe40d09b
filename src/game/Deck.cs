using System;

using java.util;

namespace game
{
	public class Deck
	{
		internal game.Map map_;
		public int deckNo_;
		public int depth_;
		public game.MapChip[][] mapchips_;
		public int lotTop_;
		public int lotBottom_;
		public int lotLeft_;
		public int lotRight_;

		/// <summary>
		/// An empty deck of width x height cells. Its depth band starts at the map's 1000000000 step
		/// plus 50000000 per deck, as the speech bubbles assume.
		/// </summary>
		public Deck(game.Map map, int deckNo, int width, int height)
		{
			map_		= map;
			deckNo_		= deckNo;
			depth_		= ((map == null) ? 0 : map.type_) * 1000000000 + deckNo * 50000000;
			mapchips_	= JTool.MakeArray<game.MapChip[][]>(new int[]{ height, width });
		}
	}
}
