/*
 * A log record holding level, id, app and OS versions, device id and message.
 */
using Ixrono.Argus.Models.Interfaces;
using Ixrono.Argus.Models.Enums;
using System;

namespace Ixrono.Argus.Models.Requests
{
    public class LogEntry : ITimeStamp
    {
        /// <summary>
        /// Stamps local time at construction, so entries built in code always carry a time; a
        /// deserialised value overrides it.
        /// </summary>
        public LogEntry()
        {
            TimeStamp = DateTime.Now;
        }
        public LogLevel LogLevel { get; set; }
        public string Id { get; set; }
        public string AppVersion { get; set; }
        public string OsVersion { get; set; }
        public string DeviceId { get; set; }
        public string Message { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
