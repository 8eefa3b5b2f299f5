// Stand-in for the maker's CalroVex.Utils assembly: only the members this library calls.
using System;

namespace CalroVex.Utils
{
    public static class CheckParameter
    {
        public static void ForNull(object value, string message)
        {
            if (value == null)
            {
                throw new ArgumentNullException(null, message);
            }
        }

        public static void ForOutOfRange(int value, int min, int max, string name)
        {
            if (value < min || value > max)
            {
                throw new ArgumentOutOfRangeException(name, value, string.Format("Must be from {0} to {1}.", min, max));
            }
        }
    }
}
