/*
 * Sets up the SmartInspect auto session once, on first use of SiLogger. It writes to a daily
 * rotated log file under the shared documents folder and to a named pipe for a live viewer. Each
 * logging method forwards its text to the Main session at the matching level, then raises a static
 * event so other code can react to the entry. Warnings and plain messages share one event, while
 * errors and exceptions each have their own. Every event is raised with a null sender.
 */
using System;
using System.IO;
using static Gurock.SmartInspect.SiAuto;
using Gurock.SmartInspect;

namespace SmartInspect
{
    public static class SiLogger
    {
        private static ConfigurationTimer _siConfigTimer;

        #region Events
        /// <summary>
        /// Raised by both LogMessage and LogWarning, so a handler cannot tell the two apart from
        /// its arguments.
        /// </summary>
        public static event LogMessageHandler OnLogMessage;
        public static event LogExceptionHandler OnLogException;
        public static event LogMessageHandler OnLogError;
        #endregion

        #region Constructor
        /// <summary>
        /// The runtime runs a static constructor once, before any member is first used, so the
        /// connections exist before the first log call.
        /// </summary>
        static SiLogger()
        {
            SetupSi();
        }

        private static void SetupSi()
        {
            const String dname = @"Fairbrook Controls LLC\InvMd";
            String sPath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), dname);
            if (!Directory.Exists(sPath)) { Directory.CreateDirectory(sPath); }


            String sLogPath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), @"Fairbrook Controls LLC\InvMd\Log Files");
            if (!Directory.Exists(sLogPath)) { Directory.CreateDirectory(sLogPath); }

            String sFname = Path.Combine(sLogPath, "InvMd.sil");
            Si.AppName = "InvMd";

            // The file connection appends to one .sil file and starts a new file each day, keeping
            // at most 25 parts. It flushes buffered entries when an error is logged and closes the
            // file between writes (keepopen=false).
            String lConnString = "file(append=true, filename=\"" + sFname + "\", maxsize=51200, rotate=daily, maxparts=25, backlog=0, caption=DNAFusion, flushon=error, keepopen=false, level=debug, reconnect=true)";
            // A comma joins a second connection to the list; this pipe connection keeps retrying,
            // so a viewer can attach at any time.
            lConnString += ",pipe(reconnect=true, reconnect.interval=5)"; // for SIViewer
            Si.Connections = lConnString;
            // With Debug as the level, entries of every level from Debug upward are sent.
            Si.Level = Level.Debug;
            Si.Enabled = true;
        }
        #endregion

        #region Si event capture

        #region LogMessage
        /// <summary>
        /// Log general message in SmartInspect and notify listeners
        /// </summary>
        /// <param name="msg">The message</param>
        public static void LogMessage(String msg)
        {
            Main.LogMessage(msg);
            // Handlers run only after the entry has been written, so an exception thrown by a
            // handler reaches the caller without losing the log entry.
            if (OnLogMessage != null)
            {
                OnLogMessage(null, new LogMessageEventArgs(msg));
            }
        }

        public static void LogWarning(String msg)
        {
            Main.LogWarning(msg);
            if (OnLogMessage != null)
            {
                OnLogMessage(null, new LogMessageEventArgs(msg));
            }
        }

        /// <summary>
        /// Log error message in SmartInspect and notify listeners
        /// </summary>
        /// <param name="msg">The message</param>
        public static void LogError(String msg)
        {
            Main.LogError(msg);
            if (OnLogError != null)
            {
                OnLogError(null, new LogMessageEventArgs(msg));
            }
        }
        #endregion

        #region LogException
        /// <summary>
        /// Log exception in SmartInspect and notify listeners
        /// </summary>
        /// <param name="titleFmt">The string using format to describe the exception</param>
        /// <param name="e">The exception</param>
        public static void LogException(String titleFmt, Exception e)
        {
            // Listeners receive the same title text and the same exception object that were passed
            // to SmartInspect.
            Main.LogException(titleFmt, e);
            if (OnLogException != null)
            {
                OnLogException(null, new LogExceptionEventArgs(titleFmt, e));
            }
        }
        #endregion
        #endregion

    }

    #region LogEventArgs
    public class LogMessageEventArgs : EventArgs
    {
        public String Message { get; set; }

        public LogMessageEventArgs(String Msg)
        {
            this.Message = Msg;
        }
    }

    public class LogExceptionEventArgs : EventArgs
    {
        public String Title { get; set; }
        public Exception Ex { get; set; }

        public LogExceptionEventArgs(String title, Exception e)
        {
            this.Title = title;
            this.Ex = e;
        }
    }
    #endregion

    #region Delegates
    public delegate void LogMessageHandler(object sender, LogMessageEventArgs e);
    public delegate void LogExceptionHandler(object sender, LogExceptionEventArgs e);
    #endregion

    /// <summary>
    /// Names the four kinds of entry that SiLogger's methods write.
    /// </summary>
    public enum LogType
    {
        Message,
        Warning,
        Error,
        Exception
    }


}
