/*
 * Base for data records: an id and flag bits tested by Check.
 */
namespace data
{
	public class BaseData
	{
		public int id_;
		public int flag_;

		public BaseData()
		{
		}

		public bool Check(int bit)
		{
			return((flag_ & bit) != 0);
		}
	}
}
