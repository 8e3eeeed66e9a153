// Stands in for the maker's messaging library, which is not to be had here. Only the members this
// back end calls: an outbound queue delivers each message to the MSMQ stand-in (stubs/DnaDriver msmq)
// on this machine, port 1801, as the queue's name on one line and then the message's XML.
using System.IO;
using System.Net.Sockets;
using System.Xml;
using OpenOptions.Messaging.Specification;

namespace OpenOptions.Messaging.Specification
{
	public interface IMessageQueue
	{
		void Send(XmlDocument message);
	}
}

namespace OpenOptions.Messaging
{
	public static class MessageQueueFactory
	{
		public static IMessageQueue CreateOutbound(string queueName)
		{
			return new OutboundQueue(queueName);
		}

		private class OutboundQueue : IMessageQueue
		{
			private readonly string _queueName;

			public OutboundQueue(string queueName)
			{
				_queueName = queueName;
			}

			public void Send(XmlDocument message)
			{
				using (var client = new TcpClient("127.0.0.1", 1801))
				using (var writer = new StreamWriter(client.GetStream()))
				{
					writer.WriteLine(_queueName);
					writer.Write(message.OuterXml);
				}
			}
		}
	}
}
