// Stand-in for the maker's library (eSavca): collection helpers.
using System;
using System.Collections.Generic;

namespace eSavca.Utils
{
    public static class Utilities
    {
        /// <summary>Calls action with each item and its 0-based index, in enumeration order.</summary>
        public static void Each<T>(this IEnumerable<T> source, Action<T, int> action)
        {
            int index = 0;
            foreach (T item in source)
                action(item, index++);
        }
    }

    /// <summary>Only the target of the game's `using Utils = eSavca.Utils.Utils;` lines; it has no members.</summary>
    public static class Utils
    {
    }
}
