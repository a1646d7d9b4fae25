/*
 * Sends log lines at or above the current LogLevel to an ILogRepository, tagging each with the
 * calling member, source file and line. Messages are posted on background tasks, so Log returns
 * without waiting for delivery. An exception entry is followed by a line with its Source, then by
 * entries for each inner exception in turn, all at the same level.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BRINENOR.Common.Logger;

namespace BRINENOR.Common.DAL
{
    public class DatabaseLogger : LoggerBase
    {
        private readonly ILogRepository logRepository;

        #region Logging configuration fields - SET TO FALSE BEFORE PUBLISHING

        private static readonly bool ShowSequence;

        #endregion

        private static int sequence;

        public DatabaseLogger(ILogRepository logRepository)
        {
            this.logRepository = logRepository;
        }

        private string CreateSequencePart => ShowSequence ? "{++sequence:000} " : string.Empty;

        public override void Log(LogLevel level, string message,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (level < LogLevel) return;
            // Task.Run makes the post fire-and-forget, so delivery failures never reach the
            // caller.
            Task.Run(() => logRepository.LogMessage($"{CreateSequencePart}{memberName}: {message}\n\n {sourceFilePath} ({sourceLineNumber})"));
        }

        /// <summary>
        /// Unlike the message overload, this one has no caller-info attributes, so callers must
        /// pass member, file and line themselves or they stay empty.
        /// </summary>
        public override void Log(LogLevel level, Exception ex,
            string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0)
        {
            if (level < LogLevel) return;
            Task.Run(() => logRepository.LogMessage(
                $"{CreateSequencePart}{memberName} threw an exception: {ex.GetType().Name} - {ex.Message}\nin {sourceFilePath} ({sourceLineNumber})\n" + ex.StackTrace));
            logRepository.LogMessage("Exception details. Source: " + ex.Source);
            if (ex.InnerException != null)
                Log(level, ex.InnerException, memberName, sourceFilePath, sourceLineNumber);
        }
    }
}
