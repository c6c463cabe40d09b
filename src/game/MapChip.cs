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

		internal game.Deck parent_;
		// The floor of the cell (null = nothing built) and the building standing on it, if any.
		internal data.ChipModel model_;
		internal game.Building building_;
		internal int frame_;

		public MapChip(game.Deck parent)
		{
			parent_ = parent;
			if(parent != null) {
				map_	= parent.map_;
				deck_	= parent.deckNo_;
			}
		}

		public game.Deck GetParent()
		{
			return parent_;
		}

		public game.Building GetBuilding()
		{
			return building_;
		}

		public data.ChipModel GetModel()
		{
			return (building_ != null) ? building_.model_ : model_;
		}

		public int GetModelId()
		{
			data.ChipModel model = GetModel();
			return (model == null) ? -1 : model.id_;
		}

		public int GetModelType()
		{
			data.ChipModel model = GetModel();
			return (model == null) ? -1 : model.type_;
		}

		public string GetModelAndBuildingName()
		{
			return GetModel().name_;
		}

		public int GetFrame()
		{
			return (building_ != null) ? building_.frame_ : frame_;
		}

		/// <summary>
		/// The sort depth of an object drawn at pixel y (in drawY_'s space) on this chip: it stays
		/// inside the chip's step of 1000, so objects on cells further down sort in front.
		/// </summary>
		public int GetDepth(int y)
		{
			return depth_ + main.AppData.Clamp(y - drawY_, 0, 22) * 40;
		}

		/// <summary>
		/// Tests the flags of the chip's model (16 the cursor can pick it, 8192 dark).
		/// </summary>
		public bool Check(int flag)
		{
			data.ChipModel model = GetModel();
			return model != null && model.Check(flag);
		}

		public bool CheckChild()
		{
			return building_ != null && building_.mapchip_ != this;
		}

		public bool CheckSpace()
		{
			return GetModelType() == data.ChipModel.TYPE_SPACE;
		}

		/// <summary>
		/// Indoor means the deck above has a chip over this cell.
		/// </summary>
		public bool CheckIndoor()
		{
			game.Deck[] decks = map_.deck_;
			return deck_ + 1 < decks.Length && decks[deck_ + 1].mapchips_[yi_][xi_] != null;
		}

		public bool IsConstructing()
		{
			return building_ != null && building_.constructWait_ > 0;
		}

		public bool IsEmptyChip()
		{
			return GetModel() == null;
		}
	}
}
