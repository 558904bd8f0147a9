using System;

namespace Torritix.SupportAssist.Client.Utilities
{
    /// <summary>
    /// Parses the names of an enum.
    /// </summary>
    /// <typeparam name="T">Enum type</typeparam>
    public static class EnumUtility<T> where T : struct, Enum
    {
        /// <summary>
        /// Parses a name of <typeparamref name="T"/>, case ignored.
        /// </summary>
        /// <param name="text">Name to parse</param>
        /// <returns>The named value; the default value for empty or unknown text</returns>
        public static T Parse(string text)
        {
            return Enum.TryParse(text, true, out T value) && Enum.IsDefined(value) ? value : default;
        }
    }
}
