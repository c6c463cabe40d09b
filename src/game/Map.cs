using System;

using java.util;

using main;

namespace game
{
	/// <summary>
	/// A map of decks of isometric cells: map 0 is the ship, map 1 the port beside it. Positions
	/// are map pixels: cell (xi, yi) has its 44x22 diamond at AppData.GetIsometric(xi, yi) on the
	/// ground; a chip is drawn GetDeckHeight(deck) higher (drawX_, drawY_), while humans keep ground
	/// x_, y_ and GetMapChip and GetCellLocation take ground positions.
	/// </summary>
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

		// The highest deck shown; the decks above it are lifted off (deck mode).
		public int openDeck_;

		private int width_;
		private int height_;

		private const int DECK_HEIGHT = 44;
		// Visible (1024), lit at night (0x200) and showing speech bubbles (6).
		private const int VIEW_ALL = 1024 | 0x200 | 6;
		private const int VIEW_MARGIN = 44;

		// The layout of a new game per map type: the grid size, each deck as {floor model, lot
		// left, top, right, bottom} (right and bottom exclusive; floor -1 = no chips) and each
		// building as {model, deck, xi, yi} at its main chip, the largest xi and yi of its
		// footprint. The port's deck 0 is the sea and its quay is deck 1, level with the ship's
		// deck 1, where the gangway comes aboard.
		private static readonly int[][] SIZE = new int[][]{ new int[]{ 8, 12 }, new int[]{ 3, 12 } };
		private static readonly int[][][] DECKS = new int[][][]{
			new int[][]{ new int[]{ 0, 0, 0, 8, 12 }, new int[]{ 0, 0, 1, 8, 11 }, new int[]{ 1, 0, 2, 8, 10 } },
			new int[][]{ new int[]{ -1, 0, 0, 0, 0 }, new int[]{ 5, 0, 0, 3, 12 } }
		};
		private static readonly int[][][] BUILDINGS = new int[][][]{
			new int[][]{
				new int[]{ 2, 0, 1, 3 }, new int[]{ 2, 0, 1, 6 }, new int[]{ 2, 0, 1, 9 },
				new int[]{ 2, 0, 7, 3 }, new int[]{ 2, 0, 7, 6 }, new int[]{ 2, 0, 7, 9 },
				new int[]{ 108, 0, 4, 5 },
				new int[]{ 16, 1, 1, 4 }, new int[]{ 4, 1, 1, 8 }, new int[]{ 143, 1, 5, 2 },
				new int[]{ 108, 1, 4, 8 },
				new int[]{ 6, 2, 2, 4 }, new int[]{ 6, 2, 5, 7 }
			},
			new int[][]{ new int[]{ 137, 1, 0, 6 } }
		};
		// The port's cell 0,0 lies next to the ship's cell 8,0.
		private static readonly int[][] OFFSET = new int[][]{ new int[]{ 0, 0 }, new int[]{ 8 * 22, 8 * 11 } };

		/// <summary>
		/// Builds map type (0 ship, 1 port) as a new game has it.
		/// </summary>
		public Map(int type)
		{
			AppData apdat = AppData.GetInstance();
			type_			= type;
			offset_			= (int[])OFFSET[type].Clone();
			width_			= SIZE[type][0];
			height_			= SIZE[type][1];
			allHumans_		= new Vector();
			humans_			= new Vector[Human.TYPE_END];
			for(int i = 0; i < humans_.Length; ++i) { humans_[i] = new Vector(); }
			buildings_		= new Vector();
			updateBuildings_ = new Vector();
			modelTable_		= new Vector[apdat.chipModels_.Length];
			for(int i = 0; i < modelTable_.Length; ++i) { modelTable_[i] = new Vector(); }
			modelTypeTable_	= new Vector[data.ChipModel.TYPE_END];
			for(int i = 0; i < modelTypeTable_.Length; ++i) { modelTypeTable_[i] = new Vector(); }

			int[][] decks = DECKS[type];
			deck_ = new Deck[decks.Length];
			openDeck_ = decks.Length - 1;
			for(int d = 0; d < decks.Length; ++d) {
				Deck deck = new Deck(this, d, width_, height_);
				deck_[d] = deck;
				deck.lotLeft_	= decks[d][1];
				deck.lotTop_	= decks[d][2];
				deck.lotRight_	= decks[d][3];
				deck.lotBottom_	= decks[d][4];
				for(int yi = deck.lotTop_; yi < deck.lotBottom_; ++yi) {
					for(int xi = deck.lotLeft_; xi < deck.lotRight_; ++xi) {
						MapChip chip = new MapChip(deck);
						int[] pos = GetMapChipPosition(d, xi, yi);
						chip.xi_		= xi;
						chip.yi_		= yi;
						chip.drawX_		= pos[0];
						chip.drawY_		= pos[1];
						chip.depth_		= deck.depth_ + (xi + yi + 1) * 1000;
						chip.viewFlag_	= VIEW_ALL;
						chip.model_		= apdat.chipModels_[decks[d][0]];
						chip.frame_		= AppData.ClampMin(chip.model_.frame_, 0);
						deck.mapchips_[yi][xi] = chip;
					}
				}
			}
			for(int i = 0; i < BUILDINGS[type].Length; ++i) {
				int[] b = BUILDINGS[type][i];
				Build(apdat.chipModels_[b[0]], b[1], b[2], b[3]);
			}

			// The view covers every map of the scene, in this map's own pixels.
			int[] rect = null;
			for(int t = 0; t < SIZE.Length; ++t) {
				for(int d = 0; d < DECKS[t].Length; ++d) {
					int[] lot = DECKS[t][d];
					if(lot[0] == -1) { continue; }
					int left	= OFFSET[t][0] - offset_[0] + (lot[1] - (lot[4] - 1)) * 22;
					int right	= OFFSET[t][0] - offset_[0] + (lot[3] - 1 - lot[2]) * 22 + 44;
					int top		= OFFSET[t][1] - offset_[1] + (lot[1] + lot[2]) * 11 - d * DECK_HEIGHT;
					int bottom	= OFFSET[t][1] - offset_[1] + (lot[3] + lot[4] - 2) * 11 + 22 - d * DECK_HEIGHT;
					if(rect == null) { rect = new int[]{ left, top, right, bottom }; }
					rect[0] = Math.Min(rect[0], left);
					rect[1] = Math.Min(rect[1], top);
					rect[2] = Math.Max(rect[2], right);
					rect[3] = Math.Max(rect[3], bottom);
				}
			}
			viewX_ = rect[0] - VIEW_MARGIN;
			viewY_ = rect[1] - VIEW_MARGIN;
			viewW_ = rect[2] - rect[0] + VIEW_MARGIN * 2;
			viewH_ = rect[3] - rect[1] + VIEW_MARGIN * 2;
		}

		/// <summary>
		/// Places a building of model with its main chip at (xi, yi); its footprint reaches
		/// sizeWidth_ cells towards smaller xi and sizeHeight_ cells towards smaller yi.
		/// </summary>
		public game.Building Build(data.ChipModel model, int deck, int xi, int yi)
		{
			Building building = new Building(deck_[deck].mapchips_[yi][xi]);
			building.model_		= model;
			building.frame_		= AppData.ClampMin(model.frame_, 0);
			building.nodeArgs_	= new int[model.nodes_.Length][];
			for(int i = 0; i < building.nodeArgs_.Length; ++i) { building.nodeArgs_[i] = new int[0]; }
			PutBuilding(building, deck, xi, yi);
			return building;
		}

		/// <summary>
		/// Stands the building with its main chip at (xi, yi) and lists it.
		/// </summary>
		public void PutBuilding(game.Building building, int deck, int xi, int yi)
		{
			data.ChipModel model = building.model_;
			building.mapchip_ = deck_[deck].mapchips_[yi][xi];
			SetFootprint(building, building);
			buildings_.AddElement(building);
			modelTable_[model.id_].AddElement(building);
			modelTypeTable_[model.type_].AddElement(building);
			building.UpdateAffinity(true);
			building.UpdateAttraction(true);
		}

		/// <summary>
		/// Takes the building off its chips and out of the lists.
		/// </summary>
		public void RemoveBuilding(game.Building building)
		{
			SetFootprint(building, null);
			buildings_.RemoveElement(building);
			updateBuildings_.RemoveElement(building);
			modelTable_[building.model_.id_].RemoveElement(building);
			modelTypeTable_[building.model_.type_].RemoveElement(building);
		}

		private void SetFootprint(game.Building building, game.Building value)
		{
			MapChip chip = building.mapchip_;
			for(int y = 0; y < building.model_.sizeHeight_; ++y) {
				for(int x = 0; x < building.model_.sizeWidth_; ++x) {
					deck_[chip.deck_].mapchips_[chip.yi_ - y][chip.xi_ - x].building_ = value;
				}
			}
		}

		/// <summary>
		/// Marks found and new each location and combination bonus that a building now meets.
		/// </summary>
		public java.util.Vector FindBonus()
		{
			AppData apdat = AppData.GetInstance();
			Vector found = new Vector();
			for(int i = 0; i < apdat.bonusData_.Length; ++i) {
				data.BonusData bonus = apdat.bonusData_[i];
				if(bonus.state_ != data.BonusData.STATE_UNFINDED || bonus.type_ == data.BonusData.TYPE_EVENT) { continue; }
				for(int f = 0; f < bonus.facilities_.Length && bonus.state_ == data.BonusData.STATE_UNFINDED; ++f) {
					for(int b = 0; b < modelTable_[bonus.facilities_[f]].Size(); ++b) {
						if(AppData.SearchInteger(((Building)modelTable_[bonus.facilities_[f]].ElementAt(b)).GetBonuses(bonus.type_), i) != -1) {
							bonus.ChangeState(data.BonusData.STATE_FINDED);
							bonus.new_ = true;
							found.AddElement(bonus);
							break;
						}
					}
				}
			}
			return found;
		}

		public int[] GetOffset()
		{
			return offset_;
		}

		/// <summary>
		/// The chip of the deck under ground position (x, y), or null.
		/// </summary>
		public game.MapChip GetMapChip(int deck, float x, float y)
		{
			if(deck < 0 || deck_.Length <= deck) { return null; }
			int[] cell = GetCellLocation((int)Math.Floor(x), (int)Math.Floor(y));
			if(cell[0] < 0 || width_ <= cell[0] || cell[1] < 0 || height_ <= cell[1]) { return null; }
			return deck_[deck].mapchips_[cell[1]][cell[0]];
		}

		public game.MapChip[][] GetDeckMapChips(int deck)
		{
			return deck_[deck].mapchips_;
		}

		public int GetDeckHeight(int deck)
		{
			return deck * DECK_HEIGHT;
		}

		public int GetOpenDeck()
		{
			return openDeck_;
		}

		public int GetWidthNum()
		{
			return width_;
		}

		public int GetHeightNum()
		{
			return height_;
		}

		/// <summary>
		/// The first building of the model standing on the deck, or null.
		/// </summary>
		public game.Building GetGangway(int modelId, int deck)
		{
			for(int i = 0; i < modelTable_[modelId].Size(); ++i) {
				Building building = (Building)modelTable_[modelId].ElementAt(i);
				if(building.mapchip_.deck_ == deck) { return building; }
			}
			return null;
		}

		/// <summary>
		/// Keeps the building in updateBuildings_ while it shows a speech bubble, checks in or has
		/// tasks.
		/// </summary>
		public void UpdateBuildingList(game.Building building)
		{
			bool busy = building.fukidashiNo_ != -1 || building.drawFukidashiNo_ != -1 || building.checkInFrame_ > 0 || building.task_.Size() > 0;
			updateBuildings_.RemoveElement(building);
			if(busy) { updateBuildings_.AddElement(building); }
		}

		/// <summary>
		/// The cell [xi, yi] whose ground diamond holds pixel (x, y); it may lie off the grid.
		/// </summary>
		public int[] GetCellLocation(int x, int y)
		{
			// u and v are measured from the centre of cell (0, 0), v doubled to undo the 2:1 slope.
			int u = x - 22;
			int v = (y - 11) * 2;
			return new int[]{ (int)Math.Floor((u + v + 22) / 44.0), (int)Math.Floor((v - u + 22) / 44.0) };
		}

		/// <summary>
		/// The draw position of cell (xi, yi) on the deck: the top left of its diamond, raised by
		/// the deck's height. A fresh array.
		/// </summary>
		public int[] GetMapChipPosition(int deck, int xi, int yi)
		{
			int[] pos = AppData.GetInstance().GetIsometric(xi, yi);
			pos[1] -= GetDeckHeight(deck);
			return pos;
		}
	}
}
