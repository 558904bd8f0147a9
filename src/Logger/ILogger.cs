namespace Torritix.SupportAssist.Client.Logger
{
    /// <summary>
    /// Writes the log lines of one type.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs an information message.
        /// </summary>
        /// <param name="message">Message to log</param>
        void Info(string message);

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="message">Message to log</param>
        void Debug(string message);

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="message">Message to log</param>
        void Error(string message);
    }
}
