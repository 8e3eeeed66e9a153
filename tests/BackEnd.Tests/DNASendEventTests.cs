/*
 * Checks the XML that DNASendEvent builds and the route SendEvent takes. It sends a framed event
 * to the driver port 3560 when something listens there, else a queued message to port 1801, else
 * it returns false. Ports plays both listeners. xUnit runs the classes in the Fixed ports
 * collection, here and in InvMdServiceTests, one after another, since they bind the same fixed
 * ports.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using DNAFusionData;
using Xunit;

namespace BackEnd.Tests
{
    public class DNASendEventXmlTests
    {
        [Fact]
        public void ToXmlDocumentHoldsTheSetFieldsAndLeavesOutEmptyOnes()
        {
            var dnaEvent = new DNASendEvent
            {
                EventDateTime = new DateTime(2024, 3, 7, 14, 5, 9, DateTimeKind.Local),
                UniqueID = "P1",
                HardwareDescription = "Lobby",
                FirstName = "",
                CameraID = -1
            };
            var doc = dnaEvent.ToXmlDocument();

            var node = doc.SelectSingleNode("/DNAEvents/DNAEvent");
            // EventTime is month/day/year with a 24-hour clock; Source 15 and EventIndex 0 appear
            // without being set.
            Assert.Equal("03/07/2024 14:05:09|P1|Lobby|15|0",
                string.Join("|", new[] { "EventTime", "ID", "HardwareDescription", "Source", "EventIndex" }.Select(name => node[name].InnerText)));
            // An empty string and a CameraID of -1 count as unset and give no element.
            Assert.Null(node["FirstName"]);
            Assert.Null(node["CameraID"]);
            Assert.Null(node["LastName"]);

            var culture = CultureInfo.CurrentCulture;
            // Finnish writes dates as day.month.year, so an unchanged EventTime shows the format
            // does not follow the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("fi-FI");
            try
            {
                Assert.Equal("03/07/2024 14:05:09", dnaEvent.ToXmlDocument().SelectSingleNode("/DNAEvents/DNAEvent/EventTime").InnerText);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void EventIndexMinusOneAndUnsetTimeThrow()
        {
            // Both are refused with ArgumentNullException: an EventIndex of -1, and an
            // EventDateTime left at its default.
            Assert.Throws<ArgumentNullException>(() => new DNASendEvent { EventIndex = -1, EventDateTime = DateTime.Now }.ToXmlDocument());
            Assert.Throws<ArgumentNullException>(() => new DNASendEvent().ToXmlDocument());
        }
    }

    /// <summary>
    /// Listeners on the fixed ports of the DNA driver (3560) and MSMQ (1801).
    /// </summary>
    internal static class Ports
    {
        public static TcpListener Listen(int port)
        {
            var listener = new TcpListener(IPAddress.Any, port);
            listener.Start();
            return listener;
        }

        public static byte[] Receive(TcpListener listener)
        {
            var accept = listener.AcceptTcpClientAsync();
            // Fails the test if no sender connects within 10 seconds; the copy then reads until
            // the sender closes its end.
            Assert.True(accept.Wait(10000), "nothing connected");
            using (var client = accept.Result)
            using (var received = new MemoryStream())
            {
                client.GetStream().CopyTo(received);
                return received.ToArray();
            }
        }

        public static XmlElement EventOf(byte[] frame)
        {
            var doc = new XmlDocument();
            // Skips the 8-byte header, signature and length, to parse the XML.
            doc.Load(new MemoryStream(frame, 8, frame.Length - 8));
            return doc.DocumentElement["DNAEvent"];
        }
    }

    [Collection("Fixed ports")]
    public class SendEventTests
    {
        private static DNASendEvent Event() => new DNASendEvent { UniqueID = "P1", HardwareDescription = "Lobby", EventDateTime = DateTime.Now };

        [Fact]
        public void DriverGetsOneFrame()
        {
            var driver = Ports.Listen(3560);
            try
            {
                Assert.True(Event().SendEvent());

                var frame = Ports.Receive(driver);
                Assert.Equal(new byte[] { 0x76, 0x98, 0xCD, 0xAB }, frame.Take(4));
                // The length field counts only the XML after the 8-byte header.
                Assert.Equal(frame.Length - 8, BinHelpers.Int32FromBuffer(frame, 4));
                Assert.Equal("P1", Ports.EventOf(frame)["ID"].InnerText);
            }
            finally
            {
                driver.Stop();
            }
        }

        [Fact]
        public void WithoutDriverTheMessageGoesToTheQueue()
        {
            var msmq = Ports.Listen(1801);
            try
            {
                // With only 1801 listening, SendEvent falls back to the queue.
                Assert.True(Event().SendEvent());

                var lines = Encoding.UTF8.GetString(Ports.Receive(msmq)).Split('\n', 2);
                Assert.Equal("dnaFusion-event", lines[0]);
                Assert.Contains("<ID>P1</ID>", lines[1]);
            }
            finally
            {
                msmq.Stop();
            }
        }

        [Fact]
        public void WithNeitherRouteSendEventReturnsFalse()
        {
            Assert.False(Event().SendEvent());
        }
    }
}
