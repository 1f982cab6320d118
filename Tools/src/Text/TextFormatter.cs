using System;
using System.Text;
namespace Tools.Text
{
    /// <summary>
    /// Tools for formatting strings.
    /// </summary>
    public static class TextFormatter
    {
        /// <summary>
        /// Changes the case of text mangled by being in ALL CAPS.
        /// Tries to split sentences and changes the case accordingly.
        /// </summary>
        /// <param name="text">String to change.</param>
        /// <returns>String with altered case.</returns>
        public static string AllCapsToLowerWhenAppropriate(string text)
        {
            // Null in gives null out.
            if (text == null)
                return null;

            StringBuilder result = new StringBuilder();
            char last = '.';    // starts from the beginning as if a new sentence began

            foreach (char ch in text)
            {
                // char.ToLower uses the current culture.
                if (last != '.' && last != '!' && last != '?')
                    result.Append(char.ToLower(ch)); // change case only if not the beginning of the sentence
                else
                    result.Append(ch); // keep the original case

                // Spaces and other symbols leave last unchanged, so a sentence start survives the
                // gap. "HI. THERE" becomes "Hi. There".
                if (char.IsLetterOrDigit(ch) || ch == '.' || ch == '!' || ch == '?')
                    last = ch;
            }

            return result.ToString();
        }
    }
}
