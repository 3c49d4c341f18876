/*
 * Converts names between camelCase, snake_case and PascalCase, and builds strings of random
 * digits.
 */
using System;
using System.Text;

namespace ElraRex.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// 驼峰转下划线，如 carNo → car_no
        /// </summary>
        public static string CamelCaseToUnderscore(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                // The sb.Length check keeps a leading capital from producing a leading underscore:
                // CarNo gives car_no, not _car_no.
                if (char.IsUpper(c) && sb.Length > 0)
                {
                    sb.Append('_');
                }
                sb.Append(char.ToLower(c));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 下划线转帕斯卡，如 car_no → CarNo
        /// </summary>
        public static string ToPascal(this string str)
        {
            StringBuilder sb = new StringBuilder();
            // Empty parts from doubled or edge underscores are dropped, so _car__no_ still gives
            // CarNo. The rest of each part keeps its case.
            foreach (string part in str.Split('_', StringSplitOptions.RemoveEmptyEntries))
            {
                sb.Append(char.ToUpper(part[0])).Append(part.Substring(1));
            }
            return sb.ToString();
        }

        /// <summary>
        /// n位随机数字
        /// </summary>
        public static string GenerateRandom(int n)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < n; i++)
            {
                // Each digit is 0 to 9, so the result can start with zeros; an n of 0 or less
                // gives an empty string.
                sb.Append(Random.Shared.Next(10));
            }
            return sb.ToString();
        }
    }
}
