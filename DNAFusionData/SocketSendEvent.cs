/*
 * Sends one event over TCP to port 3560 on the first IPv4 address of the local host. The frame is
 * a 4-byte signature, then a 4-byte payload length, then the XML bytes; both integers are
 * little-endian.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace DNAFusionData
{
	internal class SocketSendEvent
	{
		private static readonly IPAddress IpAddr;
		private static readonly IPEndPoint IpEndPoint;

		/// <summary>
		/// Runs once per process. If it throws, every later use of the class fails with
		/// TypeInitializationException.
		/// </summary>
		static SocketSendEvent()
		{
			foreach (IPAddress addr in Dns.GetHostEntry("").AddressList.Where(addr => addr.AddressFamily == AddressFamily.InterNetwork))
			{
				IpAddr = addr;
				break;
			}

			if (IpAddr == null)
			{
				throw new Exception("Error finding an IPv4 address for localhost");
			}

			IpEndPoint = new IPEndPoint(IpAddr, 3560);
		}

		const uint Signature = 0xABCD9876;

		public bool Send(DNASendEvent eventData)
		{
			var binary = new Binary();

			WriteUInt32(binary, Signature);

			using (var eventBinary = new Binary())
			{

				eventData.ToXmlDocument().Save(eventBinary);

				Gurock.SmartInspect.SiAuto.Main.LogSourceStream(Gurock.SmartInspect.Level.Debug, "Send event data",
				                                                eventBinary, Gurock.SmartInspect.SourceId.Xml);

				// ToArray copies the whole buffer regardless of position, so any reading done by
				// the logging call does not change what is sent.
				var eventBuffer = eventBinary.ToArray();
				WriteUInt32(binary, (uint) eventBuffer.Length);

				binary.Write(eventBuffer, eventBuffer.Length);
			}
			try
			{
				using (var socket = new Socket(IpAddr.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
				{
					socket.Connect(IpEndPoint);
					socket.Send(binary.ToArray());
					// True only means Connect and Send returned; socket errors are logged and
					// rethrown.
					return true;
				}
			}
			catch (Exception e)
			{
				Gurock.SmartInspect.SiAuto.Main.LogException(e);
				throw;
			}
		}

		private void WriteUInt32(Binary binary, uint value)
		{
			byte[] buf = UInt32ToBuffer(value);
			binary.Write(buf, buf.Length);
		}

		public byte[] UInt32ToBuffer(uint value)
		{
			return new[]
				{
					(byte) (value & 0xFF),
					(byte) ((value & 0xFF00) >> 8),
					(byte) ((value & 0xFF0000) >> 16),
					(byte) ((value & 0xFF000000L) >> 24)
				};
		}
	}
}
