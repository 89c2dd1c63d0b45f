// Stand-in for Caliburn.Micro (not served by NuGet): logs, written to the debug output.
using System;
using System.Diagnostics;

namespace Caliburn.Micro
{
    public interface ILog
    {
        void Info(string format, params object[] args);
    }

    public static class LogManager
    {
        /// <summary>
        /// Logs go to the debug output here; Caliburn.Micro's default GetLog returns a log that
        /// discards everything.
        /// </summary>
        public static Func<Type, ILog> GetLog = type => new DebugLog(type);

        private class DebugLog : ILog
        {
            private readonly Type _type;

            public DebugLog(Type type)
            {
                _type = type;
            }

            public void Info(string format, params object[] args)
            {
                Debug.WriteLine("[{0}] INFO: {1}", _type.Name, args.Length == 0 ? format : string.Format(format, args));
            }
        }
    }
}
