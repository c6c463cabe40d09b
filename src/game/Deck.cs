using System;

namespace game
{
	public class Deck
	{
		public int deckNo_;
		public int depth_;
		public game.MapChip[][] mapchips_;
		public int lotTop_;
		public int lotBottom_;
		public int lotLeft_;
		public int lotRight_;

		public Deck(game.Map map, int a, int b, int c)
		{
			throw new NotImplementedException();
		}
	}
}
