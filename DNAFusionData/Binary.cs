/*
 * A MemoryStream with helpers that fill it from a byte array, a string or another stream, and copy
 * it out. The loaders that replace content truncate first, while ReadFromStream appends at the
 * current position.
 */
using System.IO;
using System.Text;

namespace DNAFusionData
{
public class Binary: MemoryStream
{
	public Binary()
	{
	}

	/// <summary>
	/// Rewinds after writing so the caller reads from the first byte.
	/// </summary>
	public Binary(byte[] buffer)
	{
		Write(buffer,0,buffer.Length);
		Seek(0,SeekOrigin.Begin);
	}

	public Binary(string buffer)
	{
		LoadFromString(buffer);
	}
	
		public override string ToString()
		{
			return BinHelpers.AnsiStringFromBuffer(ToArray());
		}

		/// <summary>
		/// Encoding.ASCII turns non-ASCII characters into '?', whereas ToString decodes with
		/// Encoding.Default.
		/// </summary>
		public void LoadFromString(string value)
		{
			var buffer = Encoding.ASCII.GetBytes(value);
			SetLength(0);
			Write(buffer,0,buffer.Length);
			Seek(0,SeekOrigin.Begin);
		}

		public void LoadFromString(string value, Encoding encoding)
		{
			var buffer = encoding.GetBytes(value);
			SetLength(0);
			Write(buffer,0,buffer.Length);
			Seek(0,SeekOrigin.Begin);
		}

		public void Write(byte[] buffer, int count)
		{
			Write(buffer,0,count);
		}

		public int Read(byte[] buffer,int count)
		{
			return Read(buffer,0,count);
		}

		public void ReadFromStream(Stream stream)
		{
			StreamHelpers.CopyStreamToStream(stream, this);
		}

		public void ReadFromStream(Stream stream, int count)
		{
			StreamHelpers.CopyStreamToStream(stream, this,count);
		}

		/// <summary>
		/// Unlike LoadFromString, this leaves the position at the end of the copied data, so rewind
		/// before reading.
		/// </summary>
		public void LoadFromStream(Stream stream)
		{
			SetLength(0);
			StreamHelpers.CopyStreamToStream(stream, this);
		}

		public void LoadFromStream(Stream stream, int count)
		{
			SetLength(0);
			StreamHelpers.CopyStreamToStream(stream, this,count);
		}

		/// <summary>
		/// Rewinds first so the whole content is copied, whatever the position was.
		/// </summary>
		public void SaveToStream(Stream stream)
		{
			Seek(0,SeekOrigin.Begin);
			StreamHelpers.CopyStreamToStream(this, stream);
		}
}
}
