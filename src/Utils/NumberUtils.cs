/*
 * Builds random strings by repeatedly drawing characters from a fixed pool and keeping each one
 * only if it is not already in the result, so no character ever appears twice.
 */
using System;



namespace ElraRex.Utils
{
    class NumberUtils
    {

        /// <summary>
        /// The pool holds 59 characters: digits 1–9 and letters without 'o' or 'O'. A drawn
        /// character that is already in the result is dropped and drawn again, so for len 3 a
        /// result such as "aZ7" never contains repeats.
        /// </summary>
        public static string GetRandomString(int len)
        {
            string str = "123456789abcdefghijklmnpqrstuvwxyzABCDEFGHIJKLMNPQRSTUVWXYZ";
            string returnstr = string.Empty;
            Random rd = new Random();

            while (returnstr.Length < len)
            {
                string tmp = str[rd.Next(0, str.Length)].ToString();
                if (returnstr.IndexOf(tmp) == -1)
                {
                    returnstr += tmp;
                }

            }
            return returnstr;
        }



        /// <summary>
        /// Same draw-and-skip-duplicates loop over the ten digits. A result can start with '0', and
        /// no digit appears more than once.
        /// </summary>
        public static string GetRandomNum(int len)
        {
            string str = "1234567890";
            string returnstr = string.Empty;
            Random rd = new Random();

            while (returnstr.Length < len)
            {
                string tmp = str[rd.Next(0, str.Length)].ToString();
                if (returnstr.IndexOf(tmp) == -1)
                {
                    returnstr += tmp;
                }

            }
            return returnstr;
        }

    }
}
