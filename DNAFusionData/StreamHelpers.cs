/*
 * Copies between streams and turns streams into byte arrays or text. CopyStreamToStream does the
 * core work: it pre-grows a MemoryStream destination through SetStreamCapacity, then reads in
 * chunks of at most BUFFER_SIZE bytes.
 */
using System;
using System.IO;

namespace DNAFusionData
{
	public static class StreamHelpers
	{
		/// <summary>
		/// Always reads from the start, whatever the current position. The position is left after
		/// the data unless resetStream is set.
		/// </summary>
		public static byte[] StreamToBuffer(Stream stream, bool resetStream=false)
		{
			stream.Seek(0,SeekOrigin.Begin);
			byte[] buffer = new byte[stream.Length];
			stream.Read(buffer, 0, buffer.Length);
			if (resetStream)
			{
				stream.Seek(0, SeekOrigin.Begin);
			}
			return buffer;
		}

		public static string StreamToString(Stream stream)
		{
			return BinHelpers.AnsiStringFromBuffer(StreamToBuffer(stream, false));
		}

		/// <summary>
		/// Reads from the current position to the end, so the stream must support Length and
		/// Position.
		/// </summary>
		public static string RestOfStreamToString(Stream stream)
		{
			byte[] buffer = new byte[stream.Length-stream.Position];
			stream.Read(buffer,0,buffer.Length);
			return BinHelpers.AnsiStringFromBuffer(buffer);
		}

		public static void AnsiStringToStream(string value, Stream stream)
		{
			byte[] buffer = BinHelpers.AnsiStringToBuffer(value);
			stream.Write(buffer, 0, buffer.Length);
		}

		public static void Utf8StringToStream(string value, Stream stream)
		{
			byte[] buffer = BinHelpers.Utf8StringToBuffer(value);
			stream.Write(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// A count of -1, or any other negative count, copies until the source is exhausted. A
		/// positive count must be met exactly, or the method throws after writing what it read. For
		/// example, with BUFFER_SIZE 4096 and count 10000 it reads 4096 and then 4096; the chunk
		/// then shrinks to 1808 and the loop stops at 10000.
		/// </summary>
		public static int CopyStreamToStream(Stream source, Stream destination, int count=-1)
		{
			if (source == null) throw new ArgumentNullException("source");
			if (destination == null) throw new ArgumentNullException("destination");

			if (count == 0)
			{
				return 0;
			}

			var fixedCount = count > 0;

			SetStreamCapacity(destination, source, count);

			var workingBufferSize = fixedCount && (count < BUFFER_SIZE) ? count : BUFFER_SIZE;
			var buffer = new byte[workingBufferSize];
			var totalBytes = 0;
			int bytes;

			while ((bytes = source.Read(buffer, 0, workingBufferSize)) > 0)
			{
				totalBytes += bytes;
				destination.Write(buffer, 0, bytes);
				if (fixedCount && (totalBytes >= count))
				{
					break;
				}
				if (fixedCount && (totalBytes + workingBufferSize > count))
				{
					workingBufferSize = count - totalBytes;
				}
			}
			if (fixedCount && (count != totalBytes))
			{
				throw new Exception(string.Format("Too few bytes read from stream ({0} expected but {1} read)", count, totalBytes));
			}
			return totalBytes;
		}

		public static Stream CopyStreamToStream(Stream source, int size = -1)
		{
            var localStream = new MemoryStream(); // We need to be able to seek on the response tream
			CopyStreamToStream(source, localStream, size);
			localStream.Seek(0, SeekOrigin.Begin);
			return localStream;
		}

		public static Stream StreamToSeekableStream(Stream stream)
		{
			if (!stream.CanSeek)
            {
                return CopyStreamToStream(stream); // We need to be able to seek on the response tream
			}
			else 
			{
				return stream;
			}
		}

		/// <summary>
		/// Acts only for a seekable source and a MemoryStream destination. It raises capacity to
		/// the current length plus count (or the source's remaining bytes when count is negative)
		/// plus tailLength, and never lowers it.
		/// </summary>
		public static void SetStreamCapacity(Stream stream, Stream source,int count, int tailLength) 
		{
			if (count == 0)
			{
				return;
			}

			if (!source.CanSeek)
			{
				return;
			}
			if (!(stream is MemoryStream))
			{
				return;
			}

            var len = (int)(source.Length - source.Position);
			var ms = (MemoryStream) stream;
			var capacity =(int) ms.Length + (count > 0 ? count : len) + tailLength;
			
			if (ms.Capacity < capacity)
			{
				ms.Capacity = capacity;
			}

		}

		public static void SetStreamCapacity(Stream stream, Stream source, int count=-1)
		{
			SetStreamCapacity(stream, source, count, 0);
		}
		/// <summary>
		/// This is public and mutable, so changing it alters the chunk size for every later copy.
		/// </summary>
		public static int BUFFER_SIZE = 4096;
	}
}
