using System;

namespace Torritix.SupportAssist.Client.Utilities
{
    /// <summary>
    /// Extension methods of <see cref="string"/>.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Compares two strings, case ignored.
        /// </summary>
        /// <param name="text">First string</param>
        /// <param name="other">Second string</param>
        /// <returns>true when both are equal but for case</returns>
        public static bool EqualsIgnoreCase(this string text, string other)
        {
            return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
        }
    }
}
