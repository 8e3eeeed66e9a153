// Stands in for the SmartInspect logging library, which NuGet does not serve. Only the members
// this back end calls: each entry is appended as text to the file that the file(...) connection
// names; the pipe connection to the viewer is accepted and ignored.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Gurock.SmartInspect
{
    /// <summary>
    /// Four levels only; the real library also has Verbose, Fatal and Control.
    /// </summary>
    public enum Level
    {
        Debug,
        Message,
        Warning,
        Error
    }

    public enum SourceId
    {
        Xml
    }

    /// <summary>
    /// Empty here; the real one reloads settings when a configuration file changes.
    /// </summary>
    public class ConfigurationTimer
    {
    }

    public class SmartInspect
    {
        private readonly object _lock = new object();

        public string AppName { get; set; }
        public string Connections { get; set; }
        public Level Level { get; set; }
        public bool Enabled { get; set; }

        internal void Write(Level level, string title, string detail)
        {
            // Entries are dropped unless a file connection names a filename; the real library also
            // logs over tcp and memory connections.
            var file = Regex.Match(Connections ?? string.Empty, "file\\([^)]*filename=\"([^\"]*)\"");
            if (!Enabled || level < Level || !file.Success)
            {
                return;
            }

            var entry = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} [{AppName}] {title}{Environment.NewLine}";
            if (detail != null)
            {
                entry += detail + Environment.NewLine;
            }

            lock (_lock)
            {
                File.AppendAllText(file.Groups[1].Value, entry);
            }
        }
    }

    public class Session
    {
        private readonly SmartInspect _parent;

        internal Session(SmartInspect parent)
        {
            _parent = parent;
        }

        public void LogMessage(string title) => _parent.Write(Level.Message, title, null);

        public void LogWarning(string title) => _parent.Write(Level.Warning, title, null);

        public void LogError(string title) => _parent.Write(Level.Error, title, null);

        public void LogException(string title, Exception e) => _parent.Write(Level.Error, title, e.ToString());

        public void LogException(Exception e) => LogException(e.Message, e);

        public void LogObject(string title, object instance)
        {
            var properties = instance.GetType().GetProperties()
                .Select(property => $"  {property.Name} = {property.GetValue(instance)}");
            _parent.Write(Level.Message, title, string.Join(Environment.NewLine, properties));
        }

        public void LogSourceStream(Level level, string title, Stream source, SourceId id)
        {
            var position = source.Position;
            source.Position = 0;
            using (var reader = new StreamReader(source, System.Text.Encoding.UTF8, true, 1024, true))
            {
                _parent.Write(level, $"{title} ({id})", reader.ReadToEnd());
            }
            source.Position = position;
        }
    }

    public static class SiAuto
    {
        public static readonly SmartInspect Si = new SmartInspect();
        public static readonly Session Main = new Session(Si);
    }
}
