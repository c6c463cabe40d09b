using System;

namespace game
{
	public class MapChip
	{
		public game.Map map_;
		public int deck_;
		public int xi_;
		public int yi_;
		public int drawX_;
		public int drawY_;
		public int depth_;
		public int viewFlag_;
		public int exchange_;

		public MapChip(game.Deck parent)
		{
			throw new NotImplementedException();
		}

		public game.Deck GetParent()
		{
			throw new NotImplementedException();
		}

		public game.Building GetBuilding()
		{
			throw new NotImplementedException();
		}

		public data.ChipModel GetModel()
		{
			throw new NotImplementedException();
		}

		public int GetModelId()
		{
			throw new NotImplementedException();
		}

		public int GetModelType()
		{
			throw new NotImplementedException();
		}

		public string GetModelAndBuildingName()
		{
			throw new NotImplementedException();
		}

		public int GetFrame()
		{
			throw new NotImplementedException();
		}

		public int GetDepth(int y)
		{
			throw new NotImplementedException();
		}

		public bool Check(int flag)
		{
			throw new NotImplementedException();
		}

		public bool CheckChild()
		{
			throw new NotImplementedException();
		}

		public bool CheckSpace()
		{
			throw new NotImplementedException();
		}

		public bool CheckIndoor()
		{
			throw new NotImplementedException();
		}

		public bool IsConstructing()
		{
			throw new NotImplementedException();
		}

		public bool IsEmptyChip()
		{
			throw new NotImplementedException();
		}
	}
}
