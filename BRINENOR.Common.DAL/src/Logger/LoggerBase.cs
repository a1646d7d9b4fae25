/*
 * Defines the log levels and an abstract logger. Each Log overload is given the caller's member
 * name, file path and line, filled in at the call site by the caller-info attributes.
 */
using System;
using System.Runtime.CompilerServices;

namespace BRINENOR.Common.Logger
{
    /// <summary>
    /// The levels rise in declaration order, from Debug (0) to Error (3).
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// A logger drops every entry below <see cref="LogLevel"/>.
    /// </summary>
    public abstract class LoggerBase
    {
        /// <summary>
        /// An unset LogLevel is Debug, the enum's zero value.
        /// </summary>
        public LogLevel LogLevel { get; set; }

        public abstract void Log(LogLevel level, string message,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);

        public abstract void Log(LogLevel level, Exception ex,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);
    }
}
