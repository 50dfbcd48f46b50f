/*
 * Holds one log entry with its result, timestamp, user and optional message; only UserId can
 * change after construction.
 */
using System;

using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.BusinessLayer.Entities
{
    public class LoggingMessage
    {
        public LoggingMessage(LoggingResult result, DateTime dateAndTime, Guid userId, string message = null)
        {
            this.Result = result;
            this.Message = message;
            this.DateAndTime = dateAndTime;
            this.UserId = userId;
        }

        public Guid UserId { get; set; }
        public LoggingResult Result { get; }
        public DateTime DateAndTime { get; }
        public string Message { get; }
    }
}
