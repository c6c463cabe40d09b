using System;

namespace game
{
	public class Map
	{
		public int type_;
		public game.Deck[] deck_;
		public int[] offset_;
		public int viewX_;
		public int viewY_;
		public int viewW_;
		public int viewH_;
		public java.util.Vector allHumans_;
		public java.util.Vector[] humans_;
		public java.util.Vector buildings_;
		public java.util.Vector updateBuildings_;
		public java.util.Vector[] modelTable_;
		public java.util.Vector[] modelTypeTable_;

		public Map(int type)
		{
			throw new NotImplementedException();
		}

		public int[] GetOffset()
		{
			throw new NotImplementedException();
		}

		public game.MapChip GetMapChip(int deck, float x, float y)
		{
			throw new NotImplementedException();
		}

		public game.MapChip[][] GetDeckMapChips(int deck)
		{
			throw new NotImplementedException();
		}

		public int GetDeckHeight(int deck)
		{
			throw new NotImplementedException();
		}

		public int GetOpenDeck()
		{
			throw new NotImplementedException();
		}

		public int GetWidthNum()
		{
			throw new NotImplementedException();
		}

		public int GetHeightNum()
		{
			throw new NotImplementedException();
		}

		public game.Building GetGangway(int modelId, int arg)
		{
			throw new NotImplementedException();
		}

		public void UpdateBuildingList(game.Building building)
		{
			throw new NotImplementedException();
		}

		public int[] GetCellLocation(int x, int y)
		{
			throw new NotImplementedException();
		}

		public int[] GetMapChipPosition(int deck, int xi, int yi)
		{
			throw new NotImplementedException();
		}
	}
}
