// Stand-in for java.io.InputStream: reads the bytes of a save record one by one.
using System;

namespace java.io
{
	public class InputStream
	{
		private readonly byte[] data_;
		private int pos_;

		public InputStream(byte[] data)
		{
			data_ = data ?? new byte[0];
			pos_ = 0;
		}

		/// <summary>
		/// The next byte as 0..255, or -1 at the end of the data.
		/// </summary>
		public int Read()
		{
			if(pos_ >= data_.Length) { return -1; }
			return data_[pos_++];
		}
	}
}
