// Stands in for the DNA driver, which takes events on TCP port 3560, and, with the argument msmq,
// for MSMQ on port 1801: it prints each event frame or queued message it receives. Ctrl+C ends it.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace DnaDriver
{
	internal class Program
	{
		private const uint Signature = 0xABCD9876;

		private static void Main(string[] args)
		{
			var msmq = args.Length > 0 && args[0] == "msmq";
			var listener = new TcpListener(IPAddress.Any, msmq ? 1801 : 3560);
			listener.Start();
			Console.WriteLine($"{(msmq ? "MSMQ" : "DNA driver")} stand-in listening on port {((IPEndPoint) listener.LocalEndpoint).Port}; Ctrl+C ends it.");

			while (true)
			{
				using (var client = listener.AcceptTcpClient())
				using (var stream = client.GetStream())
				{
					try
					{
						Console.WriteLine(msmq ? ReadMessage(stream) : ReadFrame(stream));
					}
					catch (Exception e)
					{
						Console.WriteLine("Refused: " + e.Message);
					}
				}
			}
		}

		/// <summary>
		/// A little-endian signature, a little-endian byte length, then the XML in the encoding of its
		/// byte-order mark.
		/// </summary>
		private static string ReadFrame(Stream stream)
		{
			var header = new byte[8];
			stream.ReadExactly(header);
			if (BinaryPrimitives.ReadUInt32LittleEndian(header) != Signature)
			{
				throw new InvalidDataException("wrong signature");
			}

			var xml = new byte[BinaryPrimitives.ReadUInt32LittleEndian(header.AsSpan(4))];
			stream.ReadExactly(xml);
			using (var reader = new StreamReader(new MemoryStream(xml), true))
			{
				return "Event:" + Environment.NewLine + reader.ReadToEnd();
			}
		}

		/// <summary>
		/// The queue's name on one line, then the message's XML.
		/// </summary>
		private static string ReadMessage(Stream stream)
		{
			using (var reader = new StreamReader(stream))
			{
				return $"Queue {reader.ReadLine()}:{Environment.NewLine}{reader.ReadToEnd()}";
			}
		}
	}
}
