/*
 * Builds a 27-item array holding "a" to "z", made from char codes 65 to 90 and lowercased, with
 * "*" as the last entry.
 */
using System;

namespace ElviLia.Phone
{
    public class AlphaHelper
    {

        public static string[] GetAlphas()
        {
            string[] alphas = new string[27];
            for (int i = 0; i <= 25; i++)
            {
                alphas[i] = ((char)(i + 65)).ToString().ToLower();
            }
            alphas[26] = "*";
            return alphas;
        }
    }
}
