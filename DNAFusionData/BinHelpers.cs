/*
 * Converts integers, currency, strings and Delphi-style day counts to and from byte arrays, and
 * copies or compares arrays. Multi-byte integers are little-endian unless the method name says
 * big-endian, and most writers have a matching reader that undoes them.
 */
using System;
using System.Linq;
using System.Text;

namespace DNAFusionData
{
   public static class BinHelpers
   {
		public const int SIZE_BYTE = 1;
		public const int SIZE_INT16 = 2;
		public const int SIZE_INT32 = 4;
		public const int SIZE_INT64 = 8;
		public const int SIZE_CURRENCY = 8;
		public const int SIZE_GUID = 16;
		public const int SIZE_DOUBLE = 8;

		public const byte FLAG_OBJECT_UNASSIGNED = 0;
		public const byte FLAG_OBJECT_ASSIGNED = 1;

		/// <summary>
		/// Always throws, giving callers a one-line exit when a read comes up short.
		/// </summary>
		public static void UnexpectedEndOfStream()
		{
			throw new Exception("BinMessage: Unexpected end of stream.");
		}

		/// <summary>
		/// Only the low 16 bits are kept: 0x12345 becomes { 0x45, 0x23 }.
		/// </summary>
		public static byte[] Int16ToBuffer(int value)
		{
			return new[] 
			{ 
				(byte) (value & 0xFF),
				(byte) ((value & 0xFF00) >> 8)
			};
		}

		public static byte[] Int32ToBuffer(int value)
		{
			return new[] 
			{ (byte) (value & 0xFF),
				(byte) ((value & 0xFF00) >> 8),
				(byte) ((value & 0xFF0000) >> 16),
				(byte) ((value & 0xFF000000L) >> 24)};
		}

		/// <summary>
		/// The caller's buffer must hold at least four bytes; 0x01020304 gives 04 03 02 01 at its
		/// start.
		/// </summary>
		public static void Int32ToBuffer(int value, byte[] buffer)
		{
			buffer[0] = (byte) (value & 0xFF);
			buffer[1] = (byte) ((value & 0xFF00) >> 8);
			buffer[2] = (byte) ((value & 0xFF0000) >> 16);
			buffer[3] = (byte) ((value & 0xFF000000L) >> 24);
		}

		public static void Int32ToBigEndianBuffer(int value, byte[] buffer)
		{
			buffer[3] = (byte) (value & 0xFF);
			buffer[2] = (byte) ((value & 0xFF00) >> 8);
			buffer[1] = (byte) ((value & 0xFF0000) >> 16);
			buffer[0] = (byte) ((value & 0xFF000000L) >> 24);
		}

		public static byte[] Int64ToBuffer(long value)
		{
			return new[] 
			{ 
				(byte) (value & 0xFF),
				(byte) ((value & 0xFF00) >> 8),
				(byte) ((value & 0xFF0000) >> 16),
				(byte) ((value & 0xFF000000) >> 24),
				(byte) ((value & 0xFF00000000) >> 32),
				(byte) ((value & 0xFF0000000000) >> 40),
				(byte) ((value & 0xFF000000000000) >> 48),
				(byte) (value >> 56)
			};
		}

		/// <summary>
		/// Scales by 10000 and truncates, so 12.34567m is stored as 123456; scaled values beyond
		/// the long range raise OverflowException.
		/// </summary>
		public static byte[] CurrencyToBuffer(decimal value)
		{
			return Int64ToBuffer((long) (value*10000));
		}

		/// <summary>
		/// Encoding.Default depends on the runtime and machine, so these bytes may decode
		/// differently elsewhere.
		/// </summary>
		public static byte[] AnsiStringToBuffer(string value)
		{
			return Encoding.Default.GetBytes(value);
		}

		public static byte[] WideStringToBuffer(string value)
		{
			return Encoding.Unicode.GetBytes(value);
		}

		public static byte[] Utf8StringToBuffer(string value)
		{
			return Encoding.UTF8.GetBytes(value);
		}

		/// <summary>
		/// There is no sign extension: the result ranges from 0 to 65535, and { 0xFF, 0xFF } gives
		/// 65535, not -1.
		/// </summary>
		public static int Int16FromBuffer(byte[] buffer)
		{
			if (buffer.Length != SIZE_INT16)
			{
				throw new Exception("Invalid buffer size passed to BinHelpers.Int16FromBuffer");
			}

			return (buffer[0]) + (buffer[1] * 0x100);
		}

		/// <summary>
		/// Reads the first four bytes without a length check. In unchecked arithmetic the top
		/// byte's product wraps, so four 0xFF bytes give -1.
		/// </summary>
		public static int Int32FromBuffer(byte[] buffer)
		{
			return (buffer[0]) + (buffer[1]*0x100) + (buffer[2]*0x10000) + (buffer[3]*0x1000000);
		}

		public static int Int32FromBuffer(byte[] buffer, int offset)
		{
			return (buffer[offset + 0]) + (buffer[offset + 1]*0x100) + (buffer[offset + 2]*0x10000) +
			       (buffer[offset + 3]*0x1000000);
		}

		public static int Int32FromBigEndianBuffer(byte[] buffer)
		{
			if (buffer.Length != SIZE_INT32)
			{
				throw new Exception("Invalid buffer size passed to BinHelpers.Int32FromBuffer");
			}

			return (buffer[3]) + (buffer[2]*0x100) + (buffer[1]*0x10000) + (buffer[0]*0x1000000);
		}

		public static long Int64FromBuffer(byte[] buffer)
		{
			if (buffer.Length != SIZE_INT64)
			{
				throw new Exception("Invalid buffer size passed to BinHelpers.Int64FromBuffer");
			}

			return buffer[0]
			       + (buffer[1]*0x100L)
			       + (buffer[2]*0x10000L)
			       + (buffer[3]*0x1000000L)
			       + (buffer[4]*0x100000000L)
			       + (buffer[5]*0x10000000000L)
			       + (buffer[6]*0x1000000000000L)
			       + (buffer[7]*0x100000000000000L);
		}

		public static decimal CurrencyFromBuffer(byte[] buffer)
		{
			return Int64FromBuffer(buffer)/(decimal) 10000;
		}

		public static string AnsiStringFromBuffer(byte[] buffer)
		{
			return Encoding.Default.GetString(buffer,0,buffer.Length);
		}

		public static string WideStringFromBuffer(byte[] buffer)
		{
			return Encoding.Unicode.GetString(buffer,0,buffer.Length);
		}

		public static string Utf8StringFromBuffer(byte[] buffer)
		{
			return Encoding.UTF8.GetString(buffer,0,buffer.Length);
		}

		/// <summary>
		/// Has no range check of its own; an out-of-range index throws partway, after the earlier
		/// bytes are already copied.
		/// </summary>
		public static void CopyBuffer(byte[] source, byte[] destination, int sourceOffSet, int destinationOffset, int length)
		{
			for (int i=0; i<length; i++)
			{
				destination[destinationOffset + i] = source[sourceOffSet + i];
			}
		}

		/// <summary>
		/// Two nulls are equal and one null is not. Otherwise the arrays must have equal length and
		/// equal bytes at each index.
		/// </summary>
		public static bool CompareBuffer(byte[] left, byte[] right)
		{
			if ((left == null) || (right == null))
			{
				return (left == null) && (right == null);
			}

			if (left.Length != right.Length)
			{
				return false;
			}

			return !left.Where((t,i) => t != right[i]).Any();
		}

		/// <summary>
		/// TICKS_PER_DAY is 24 × 60 × 60 × 10,000,000. The literal in DateTimeToDelphiDate equals
		/// DATE_DELTA × TICKS_PER_DAY, so the two conversions undo each other.
		/// </summary>
		private const double DATE_DELTA = 693593;
		private const double TICKS_PER_DAY = 864000000000;
      
		/// <summary>
		/// The fraction becomes time of day, so 0.5 adds twelve hours. Dividing by 1000, rounding
		/// with Convert.ToInt64 and multiplying back rounds ticks to whole multiples of 1000 (0.1
		/// ms).
		/// </summary>
		public static DateTime DelphiDateToDateTime(double date)
		{
			return new DateTime(Convert.ToInt64((DATE_DELTA + date)*TICKS_PER_DAY/1000)*1000);
		}

		public static double DateTimeToDelphiDate(DateTime date)
		{
			return (date.Ticks - 599264352000000000)/TICKS_PER_DAY;
      }
	}
}
