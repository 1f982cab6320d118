using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tools.Text
{
    /// <summary>
    /// Extracts and formats exception messages.
    /// </summary>
    public static class ExceptionFormatter
    {
        /// <summary>
        /// Format entire exception stack for display.
        /// </summary>
        /// <param name="ex">Top-most exception in the hierarchy.</param>
        public static string FormatMessage(this Exception ex)
        {
            var text = new StringBuilder();

            // Writes one line per exception, outermost first, and each line ends with a newline.
            foreach (var subex in Iterate(ex))
                text.AppendLine(subex.Message);

            return text.ToString();
        }

        /// <summary>
        /// Walks to the innermost exception and returns only its message. A null argument throws
        /// rather than returning null.
        /// </summary>
        public static string InnerMessage(Exception ex)
        {
            while (ex.InnerException != null)
                ex = ex.InnerException;

            return ex.Message;
        }

        /// <summary>
        /// Iterate over the entire exception stack.
        /// </summary>
        /// <param name="ex">Top-most exception in the hierarchy.</param>
        public static IEnumerable<Exception> Iterate(Exception ex)
        {
            // The argument is yielded before any null check, and the sequence always runs
            // outermost to innermost.
            do
            {
                yield return ex;
                ex = ex.InnerException;
            }
            while (ex != null);
        }

        /// <summary>
        /// Format exception type name hierarchy for display.
        /// </summary>
        /// <param name="ex">Top-most exception in the hierarchy.</param>
        public static string FormatName(Exception ex)
        {
            // A wrapped chain gives text such as "InvalidOperationException > IOException".
            return string.Join(" > ", Iterate(ex).Select(item => item.GetType().Name));
        }
    }
}
