using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using SmartInspect;
using Xunit;

namespace BackEnd.Tests
{
    public class SiLoggerTests
    {
        [Fact]
        public void EachCallRaisesItsEventAndReachesTheLogFile()
        {
            var raised = new ConcurrentBag<string>();
            LogMessageHandler onMessage = (s, e) => raised.Add("message:" + e.Message);
            LogMessageHandler onError = (s, e) => raised.Add("error:" + e.Message);
            LogExceptionHandler onException = (s, e) => raised.Add("exception:" + e.Title + ":" + e.Ex.Message);
            SiLogger.OnLogMessage += onMessage;
            SiLogger.OnLogError += onError;
            SiLogger.OnLogException += onException;
            try
            {
                SiLogger.LogMessage("si-message");
                SiLogger.LogWarning("si-warning");
                SiLogger.LogError("si-error");
                SiLogger.LogException("si-title", new InvalidOperationException("si-exception"));
            }
            finally
            {
                // Unhooked in finally, so later logging from this or other tests no longer lands
                // in the bag.
                SiLogger.OnLogMessage -= onMessage;
                SiLogger.OnLogError -= onError;
                SiLogger.OnLogException -= onException;
            }

            // The four strings need only be among those raised, as other tests may log through the
            // same events meanwhile; a warning is expected through the message event.
            Assert.Superset(new HashSet<string> { "message:si-message", "message:si-warning", "error:si-error", "exception:si-title:si-exception" }, new HashSet<string>(raised));
            var log = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
                "Fairbrook Controls LLC\\InvMd\\Log Files", "InvMd.sil"));
            foreach (var entry in new[] { "Message [InvMd] si-message", "Warning [InvMd] si-warning", "Error [InvMd] si-error", "Error [InvMd] si-title", "si-exception" })
            {
                Assert.Contains(entry, log);
            }
        }
    }
}
