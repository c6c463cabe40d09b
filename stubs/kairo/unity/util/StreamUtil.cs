// Stand-in for the engine's binary save I/O: big-endian, Java widths (byte 1, boolean 1, short 2, int 4,
// long 8), with int arrays and UTF-8 strings after their length (-1 for null).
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

		/// <summary>
		/// An int array as its length and its values; null is the length -1.
		/// </summary>
		public static void WriteInts(OutputStream os, int[] values)
		{
			WriteInt(os, (values == null) ? -1 : values.Length);
			for(int i = 0; values != null && i < values.Length; ++i) { WriteInt(os, values[i]); }
		}

		public static int[] ReadInts(InputStream stream)
		{
			int length = ReadInt(stream);
			if(length < 0) { return null; }
			int[] values = new int[length];
			for(int i = 0; i < length; ++i) { values[i] = ReadInt(stream); }
			return values;
		}

		/// <summary>
		/// A list of int arrays as its count and the arrays; null is the count -1.
		/// </summary>
		public static void WriteInts2(OutputStream os, int[][] values)
		{
			WriteInt(os, (values == null) ? -1 : values.Length);
			for(int i = 0; values != null && i < values.Length; ++i) { WriteInts(os, values[i]); }
		}

		public static int[][] ReadInts2(InputStream stream)
		{
			int length = ReadInt(stream);
			if(length < 0) { return null; }
			int[][] values = new int[length][];
			for(int i = 0; i < length; ++i) { values[i] = ReadInts(stream); }
			return values;
		}

		public static void WriteLong(OutputStream os, long value)
		{
			WriteInt(os, (int)(value >> 32));
			WriteInt(os, (int)value);
		}

		public static long ReadLong(InputStream stream)
		{
			long high = ReadInt(stream);
			return (high << 32) | (uint)ReadInt(stream);
		}

		/// <summary>
		/// A string as the length of its UTF-8 bytes and the bytes; null is the length -1.
		/// </summary>
		public static void WriteString(OutputStream os, string value)
		{
			byte[] bytes = (value == null) ? null : System.Text.Encoding.UTF8.GetBytes(value);
			WriteInt(os, (bytes == null) ? -1 : bytes.Length);
			for(int i = 0; bytes != null && i < bytes.Length; ++i) { WriteByte(os, (sbyte)bytes[i]); }
		}

		public static string ReadString(InputStream stream)
		{
			int length = ReadInt(stream);
			if(length < 0) { return null; }
			byte[] bytes = new byte[length];
			for(int i = 0; i < length; ++i) { bytes[i] = (byte)ReadByte(stream); }
			return System.Text.Encoding.UTF8.GetString(bytes);
		}
	}
}
