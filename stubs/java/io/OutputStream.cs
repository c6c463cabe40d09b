// Stand-in for java.io.OutputStream: collects the bytes of a save record in memory.
using System;
using System.Collections.Generic;

namespace java.io
{
	public class OutputStream
	{
		private readonly List<byte> data_ = new List<byte>();

		/// <summary>
		/// Writes the low 8 bits of b.
		/// </summary>
		public void Write(int b)
		{
			data_.Add((byte)b);
		}

		public byte[] ToByteArray()
		{
			return data_.ToArray();
		}
	}
}
