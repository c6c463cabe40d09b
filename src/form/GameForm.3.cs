using System;

namespace form
{
	public partial class GameForm : form.MyFormBase
	{
		// The design view size; RenderGameScreen sets both to the real view before drawing.
		public static int VIEW_W = 240;
		public static int VIEW_H = 240 - VIEW_Y;

		public int GetGameWidth()
		{
			throw new NotImplementedException();
		}

		public int GetGameHeight()
		{
			throw new NotImplementedException();
		}

		public int GetScaleMin()
		{
			throw new NotImplementedException();
		}

		public int GetScaleMax()
		{
			throw new NotImplementedException();
		}

		public void SetScale(int scale)
		{
			throw new NotImplementedException();
		}

		public void SetCursor(int x, int y)
		{
			throw new NotImplementedException();
		}

		public void SetCameraPosition(int x, int y)
		{
			throw new NotImplementedException();
		}

		public void ChangeState(int state)
		{
			throw new NotImplementedException();
		}

		public game.MapChip GetCursorChip()
		{
			throw new NotImplementedException();
		}

		public int[] GetBuildRoadRect()
		{
			throw new NotImplementedException();
		}

		public game.MapChip GetBuildRoadLast()
		{
			throw new NotImplementedException();
		}

		public int GetStairwayNg(int deck, int x, int y, int[] cell)
		{
			throw new NotImplementedException();
		}

		public void MakeZMapChips(game.Map map, int[] frontClips)
		{
			throw new NotImplementedException();
		}

		public void AddCommandSpecial(int[] command)
		{
			throw new NotImplementedException();
		}

		public void StartCatch(game.MapChip mapChip)
		{
			throw new NotImplementedException();
		}

		public void StartCatch(game.Human human)
		{
			throw new NotImplementedException();
		}
	}
}
