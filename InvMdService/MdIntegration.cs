/*
 * Accepts receiver connections on port 3561 and sends each well-formed line to DNA Fusion as a
 * mobile duress event. Start opens the listener held in _listener and leaves the accept loop
 * running without awaiting it, so Start returns at once. Every accepted connection gets its own
 * unawaited reading task, so several receivers are read side by side. Stop expects Start to have
 * run, as only Start sets _listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using DNAFusionData;
using SmartInspect;

namespace mdIntegration
{
    /// <summary>
    /// The Inovonics mobile duress driver: each line that the receiver sends to port 3561 is one
    /// alarm, "pendant id,location", and is sent to DNA Fusion as an event.
    /// </summary>
    public class MdIntegration
    {
        private TcpListener _listener;

        public Task Start()
        {
            // If port 3561 is already taken, this throws a SocketException, which
            // InvMdServiceTests expects to end the program.
            _listener = new TcpListener(IPAddress.Any, 3561);
            _listener.Start();
            SiLogger.LogMessage("Listening for Inovonics alarms on port 3561");
            // Runs until Stop closes the listener, which ends the loop with an exception.
            _ = AcceptReceivers(_listener);
            return Task.CompletedTask;
        }

        public Task Stop()
        {
            _listener.Stop();
            SiLogger.LogMessage("Stopped listening for Inovonics alarms");
            return Task.CompletedTask;
        }

        private static async Task AcceptReceivers(TcpListener listener)
        {
            while (true)
            {
                _ = ReadAlarms(await listener.AcceptTcpClientAsync());
            }
        }

        private static async Task ReadAlarms(TcpClient receiver)
        {
            using (receiver)
            using (var reader = new StreamReader(receiver.GetStream()))
            {
                string line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    SendAlarm(line);
                }
            }
        }

        private static void SendAlarm(string line)
        {
            // Splits at the first comma only, then trims each part: "P1 , Hall, east" gives "P1"
            // and "Hall, east", while "no location" gives one field and is skipped.
            var fields = line.Split(',', 2, StringSplitOptions.TrimEntries);
            if (fields.Length < 2 || fields[0] == string.Empty || fields[1] == string.Empty)
            {
                SiLogger.LogError($"Malformed alarm skipped: \"{line}\"");
                return;
            }

            var alarm = new DNASendEvent
            {
                UniqueID = fields[0],
                HardwareDescription = fields[1],
                TransactionData = "Mobile Duress",
                EventDateTime = DateTime.Now
            };
            SiLogger.LogMessage($"Mobile duress alarm from pendant {alarm.UniqueID} at {alarm.HardwareDescription}");
            // The send finishes before the next line is read, so one receiver's alarms go out in
            // the order they arrived.
            if (alarm.SendEvent())
            {
                SiLogger.LogMessage($"Alarm from pendant {alarm.UniqueID} sent to DNA Fusion");
            }
            else
            {
                SiLogger.LogError($"Alarm from pendant {alarm.UniqueID} not sent to DNA Fusion");
            }
        }
    }
}
