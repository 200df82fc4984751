// Stands in for MvvmCross's logging (MvvmCross.Logging), which is not served here: a log provider writing to the trace.
using System;

namespace MvvmCross.Logging
{
    public interface IMvxLog
    {
        void Log(string message, Exception exception = null);
    }

    public interface IMvxLogProvider
    {
        IMvxLog GetLogFor(string name);
    }

    public class MvxTraceLogProvider : IMvxLogProvider
    {
        public IMvxLog GetLogFor(string name) => new TraceLog(name);

        private sealed class TraceLog : IMvxLog
        {
            private readonly string _name;

            public TraceLog(string name)
            {
                _name = name;
            }

            public void Log(string message, Exception exception = null)
                => System.Diagnostics.Trace.WriteLine(_name + ": " + message + (exception == null ? "" : " " + exception));
        }
    }
}
