// Stand-in for the engine's binary save I/O: big-endian, Java widths (byte 1, boolean 1, short 2, int 4).
using System;
using System.IO;

using java.io;

namespace kairo.unity.util
{
	public static class StreamUtil
	{
		private static int ReadUnsigned(InputStream stream)
		{
			int b = stream.Read();
			if(b < 0) { throw new EndOfStreamException(); }
			return b;
		}

		public static sbyte ReadByte(InputStream stream)
		{
			return (sbyte)ReadUnsigned(stream);
		}

		public static bool ReadBoolean(InputStream stream)
		{
			return ReadUnsigned(stream) != 0;
		}

		public static short ReadShort(InputStream stream)
		{
			int hi = ReadUnsigned(stream);
			int lo = ReadUnsigned(stream);
			return (short)((hi << 8) | lo);
		}

		public static int ReadInt(InputStream stream)
		{
			int value = 0;
			for(int i = 0; i < 4; i++) {
				value = (value << 8) | ReadUnsigned(stream);
			}
			return value;
		}

		public static void WriteByte(OutputStream os, sbyte value)
		{
			os.Write(value);
		}

		public static void WriteBoolean(OutputStream os, bool value)
		{
			os.Write(value ? 1 : 0);
		}

		public static void WriteShort(OutputStream os, short value)
		{
			os.Write(value >> 8);
			os.Write(value);
		}

		public static void WriteInt(OutputStream os, int value)
		{
			os.Write(value >> 24);
			os.Write(value >> 16);
			os.Write(value >> 8);
			os.Write(value);
		}
	}
}
