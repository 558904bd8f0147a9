using System;

namespace Torritix.SupportAssist.Client.Logger
{
    /// <summary>
    /// Hands out the loggers, which write each line to standard error.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Gets the logger of a type.
        /// </summary>
        /// <param name="type">Type whose name goes on each line</param>
        /// <returns><see cref="ILogger"/></returns>
        public static ILogger GetLogger(Type type)
        {
            return new StandardErrorLogger(type.Name);
        }

        /// <summary>
        /// Writes a line with the time, the level and the type's name to standard error.
        /// </summary>
        private sealed class StandardErrorLogger : ILogger
        {
            private readonly string typeName;

            public StandardErrorLogger(string _typeName)
            {
                typeName = _typeName;
            }

            public void Info(string message) => Write("INFO", message);

            public void Debug(string message) => Write("DEBUG", message);

            public void Error(string message) => Write("ERROR", message);

            private void Write(string level, string message)
            {
                Console.Error.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} {typeName} - {message}");
            }
        }
    }
}
