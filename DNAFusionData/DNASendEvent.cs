/*
 * Holds one event's fields, turns them into a DNAEvents/DNAEvent XML document and delivers it.
 * SendEvent takes the socket path through SocketSendEvent when IsDriverRunning reports true;
 * otherwise it uses the dnaFusion-event message queue. Only one path is tried per call. XmlUtil
 * writes the fields and leaves out null or empty strings and int values of -1.
 */
using System;
using System.Xml;
using DNAFusionData.Utils;
using Gurock.SmartInspect;
using OpenOptions.Messaging;
using OpenOptions.Messaging.Specification;

namespace DNAFusionData
{
	public class DNASendEvent
	{
		#region Public Properties
		/// <summary>
		/// SystemID starts at 15 and is written as the Source element.
		/// </summary>
		public DNASendEvent()
		{
			SystemID = 15;
		}
		public virtual string Address { get;  set; }
		public virtual int CameraID { get;  set; }
		public virtual string CardNumber { get;  set; }
		public virtual DateTime EventDateTime { get;  set; }
		public virtual int EventIndex { get;  set; }
		public virtual string FirstName { get;  set; }
		public virtual string HardwareDescription { get;  set; }
		public virtual string LastName { get;  set; }
		public int SystemID{ get; set; }
		public virtual string TransactionData { get;  set; }
		public virtual string UniqueID { get;  set; }
		public virtual string Token { get;  set; }
		public virtual string Controller { get;  set; }
		public virtual int PackedAddress { get;  set; }
		public virtual int HostMacro { get;  set; }
		public virtual int UserID { get;  set; }
		public virtual int Priority { get;  set; }
		public string UniqueKey { get;set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// The declaration says UTF-16; when the document is saved to a stream, that declaration
		/// decides the byte encoding.
		/// </summary>
		public XmlDocument ToXmlDocument()
		{
			var xmlDoc = new XmlDocument { PreserveWhitespace = false };
			var decl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-16", null);
			xmlDoc.AppendChild(decl);

			var setNode = xmlDoc.CreateElement("DNAEvents");
			XmlElement element = ToXmlElement(xmlDoc);
			setNode.AppendChild(element);

			xmlDoc.AppendChild(setNode);
			return xmlDoc;
		}

		/// <summary>
		/// Int properties default to 0, which is written as "0"; set one to -1 to leave its element
		/// out. An EventIndex of -1 or an unset EventDateTime is rejected before any element is
		/// built.
		/// </summary>
		public XmlElement ToXmlElement(XmlDocument document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}
			if (EventIndex == -1)
			{
				throw new ArgumentNullException("EventIndex");
			}
			if (EventDateTime == DateTime.MinValue)
			{
				throw new ArgumentNullException("EventDateTime");
			}

			var node = document.CreateElement("DNAEvent");
			XmlUtil.AddSubElement(document, node, "CameraID", CameraID);
			XmlUtil.AddSubElement(document, node, "CardNumber", CardNumber);
			// Goes through the DateTime overload, which converts to local time before formatting.
			XmlUtil.AddSubElement(document, node, "EventTime", EventDateTime);
			XmlUtil.AddSubElement(document, node, "EventIndex", EventIndex);
			XmlUtil.AddSubElement(document, node, "FirstName", FirstName);
			XmlUtil.AddSubElement(document, node, "HardwareDescription", HardwareDescription);
			XmlUtil.AddSubElement(document, node, "LastName", LastName);
			XmlUtil.AddSubElement(document, node, "Address", Address);
			XmlUtil.AddSubElement(document, node, "Source", SystemID);
			XmlUtil.AddSubElement(document, node, "PackedAddress", PackedAddress);
			// TransactionData is written under the element name EventDescription, and UniqueID
			// under ID.
			XmlUtil.AddSubElement(document, node, "EventDescription", TransactionData);
			XmlUtil.AddSubElement(document, node, "ID", UniqueID);
			XmlUtil.AddSubElement(document, node, "Token", Token);
			XmlUtil.AddSubElement(document, node, "Controller", Controller);
			XmlUtil.AddSubElement(document, node, "HostMacro", HostMacro);
			XmlUtil.AddSubElement(document, node, "UserID", UserID);
			XmlUtil.AddSubElement(document, node, "Priority", Priority);
			XmlUtil.AddSubElement(document, node, "HdwUniqueKey", UniqueKey);
			return node;
		}

		public bool SendEvent()
		{
			return SendEvent(this);
		}

		/// <summary>
		/// Each path returns false when it fails. If the driver is reported running but the socket
		/// send throws, the queue is not tried. Exceptions from logging or from the running checks
		/// reach the outer catch, which logs them and rethrows.
		/// </summary>
		public static bool SendEvent(DNASendEvent eventData)
		{
			try
			{
				SiAuto.Main.LogObject("eventData",eventData);
				if (DNAFusion.IsDriverRunning())
				{
					try
					{
						var socketSendEvent = new SocketSendEvent();
						return socketSendEvent.Send(eventData);
					}
					catch (Exception e)
					{
						SiAuto.Main.LogException("Unable to send event directly to the DNA driver", e);
						return false;
					}
				}
				if (DNAFusion.IsMsmqRunning())
				{
					try
					{
						IMessageQueue eventQueue = MessageQueueFactory.CreateOutbound("dnaFusion-event");
						eventQueue.Send(eventData.ToXmlDocument());
						return true;
					}
					catch (Exception e)
					{
						SiAuto.Main.LogException("Unable to send the event to the MSMQ", e);
						return false;
					}
				}

				SiAuto.Main.LogError("Unable to send the event, neither the DNA Driver or the MSMQ are running.");

				return false;
			}
			catch (Exception e)
			{
				SiAuto.Main.LogException(e);
				throw;
			}
		}

		#endregion
	}
}
