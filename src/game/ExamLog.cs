using System;

namespace game
{
	/// <summary>
	/// A judge's visit to a facility, as the facility was then. AppData.examLog_[0] is the latest
	/// visit, the earlier ones follow it.
	/// </summary>
	public class ExamLog
	{
		public data.ChipModel model_;
		public int quality_;
		public int charge_;
		public int[] item_;
		public int partner_;

		/// <summary>
		/// Starts the log of a visit: the visit before moves down the list, the oldest drops off.
		/// The items served and the partner are set as the visit goes on.
		/// </summary>
		public void Init(game.Building visit, game.Human human, int type, int[] item, int partner, bool together)
		{
			ExamLog[] log = main.AppData.GetInstance().examLog_;
			if(model_ != null) {
				Array.Copy(log, 0, log, 1, log.Length - 1);
				log[1] = (ExamLog)MemberwiseClone();
			}
			model_ = visit.model_;
			quality_ = visit.GetQuality();
			charge_ = visit.GetCharge();
			item_ = item;
			partner_ = partner;
		}

		/// <summary>
		/// The points of the visit in exam category 0 quality, 1 price (the cheaper the more),
		/// 2 items served, 3 time spent with another guest.
		/// </summary>
		public int GetScore(int category)
		{
			switch(category) {
			case 0:		return quality_ * 3;
			case 1:		return Math.Max(0, 50 - charge_ / 100);
			case 2:		return (item_ == null) ? 0 : item_.Length * 40;
			default:	return (partner_ == -1) ? 0 : 60;
			}
		}
	}
}
