/*
 * Character and string tests limited to ASCII letters A to Z and a to z; case changes shift by 32
 * and leave other characters as they are.
 */
using System;

namespace T3Models
{
    public static class Extensions
    {
        public static bool IsUpper(this char ch)
        {
            // Codes 65 to 90 are 'A' to 'Z'; accented capitals give false.
            return ch > 64 && ch < 91;
        }

        public static bool IsLower(this char ch)
        {
            return ch > 96 && ch < 123;
        }

        public static char ToLower(this char ch)
        {
            if (IsUpper(ch))
            {
                // 'G' is 71, so adding 32 gives 103, 'g'.
                return Convert.ToChar(ch + 32);
            }
            return ch;
        }

        public static char ToUpper(this char ch)
        {
            if (IsLower(ch))
            {
                return Convert.ToChar(ch - 32);
            }
            return ch;
        }

        public static bool IsLower(this string str)
        {
            // An empty string gives true, since the loop never runs.
            foreach (var x in str)
            {
                if (!x.IsLower())
                {
                    return false;
                }
            }
            return true;
        }

        public static bool IsUpper(this string str)
        {
            foreach (var x in str)
            {
                if (!x.IsUpper())
                {
                    return false;
                }
            }
            return true;
        }

        public static bool IsNumber(this string str)
        {
            int x;
            // Signed values such as "-12" pass; decimals and values beyond int range fail.
            return int.TryParse(str, out x);
        }

        public static bool IsNumber(this char ch)
        {
            int x;
            return int.TryParse(ch.ToString(), out x);
        }
    }
}
