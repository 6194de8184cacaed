/*
 * Turns each Serilog event into one ConfigMgr-style log line. The line holds the current user, a
 * level word and the message inside the LOG markers, followed by time, date, component and a
 * numeric type as attributes. The time and date come from the local clock when Format runs.
 */
using Serilog;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Sinks.MSSqlServer;
using System;
using System.IO;

namespace weldeDor.FuncLib
{ 
    /// <summary>customer ConfigMgr text log format</summary>
    class SccmTextFormatter : ITextFormatter
    {
        public void Format(LogEvent logEvent, TextWriter output)
        {
            DateTime date = DateTime.Now;
            string currentuser = FlibHelper.GetCurrentUser();
            string dateStr = date.ToString("MM-dd-yyyy");
            string timeStr = date.ToString("HH:mm:ss.fff");

            TimeSpan offset = TimeSpan.Zero;
            try
            {
                TimeZoneInfo local = TimeZoneInfo.Local;
                // If the time zone lookup throws, the offset stays zero and the time stamp ends in
                // +0.
                offset = local.GetUtcOffset(date); //use this so it takes in account Day Light Savings time. 
            }
            catch
            { }

            string timeZoneStr;

            // The offset is written in whole minutes with an explicit plus sign, and negative
            // values carry their own minus, so UTC+2 gives +120 and UTC-5 gives -300.
            if (offset.TotalMinutes >= 0)
            {
                timeZoneStr = $"+{offset.TotalMinutes}";
            }
            else
            {
                timeZoneStr = $"{offset.TotalMinutes}";
            }
            string levelStr = "INFORMATION";
            string typeStr = "1";

            // Verbose, Debug and Information keep the INFORMATION and type 1 defaults, Warning
            // maps to type 2, and Error and Fatal map to type 3.
            switch (logEvent.Level)
            {
                case LogEventLevel.Verbose:
                case LogEventLevel.Debug:
                case LogEventLevel.Information:
                    break;

                case LogEventLevel.Warning:
                    levelStr = "WARNING";
                    typeStr = "2";
                    break;

                case LogEventLevel.Error:
                case LogEventLevel.Fatal:
                    levelStr = "ERROR";
                    typeStr = "3";
                    break;
            }

            string message = logEvent.RenderMessage();

            // A blank message is replaced by the exception message and stack trace, and otherwise
            // only the stack trace is appended after a CRLF.
            if (logEvent.Exception != null)
            {
                if (String.IsNullOrWhiteSpace(message))
                {
                    message = logEvent.Exception.Message + "\r\n" + logEvent.Exception.StackTrace;
                }
                else
                {
                    message = message + "\r\n" + logEvent.Exception.StackTrace;
                }
            }

            // The context, thread and file attributes stay empty, and the trailing CRLF puts each
            // entry on its own line.
            string logMsg = $"<![LOG[{currentuser} --> {levelStr}: {message}]LOG]!>" +
                            $"<time=\"{timeStr}{timeZoneStr}\" " +
                            $"date=\"{dateStr}\" " +
                            $"component=\"{FlibLogging.Component}\" " +
                            $"context=\"\" " +
                            $"type=\"{typeStr}\" " +
                            $"thread=\"\" " +
                            $"file=\"\">\r\n";

            output.Write(logMsg);
        }
    }
}
