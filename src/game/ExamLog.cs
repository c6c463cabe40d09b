using System;

namespace game
{
	public class ExamLog
	{
		public int[] item_;
		public int partner_;

		public void Init(game.Building visit, game.Human human, int type, int[] item, int partner, bool together)
		{
			throw new NotImplementedException();
		}
	}
}
