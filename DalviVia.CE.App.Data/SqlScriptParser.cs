namespace DalviVia.CE.App.Data
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    internal static class SQLScriptParser
    {
        /// <summary>
        /// Reads and splits SQL script from assembly resources
        /// </summary>
        /// <param name="resourceName">Path to script file within the assembly</param>
        /// <returns>Individual SQL statements, or an empty array if the script cannot be read</returns>
        public static string[] GetSqlScript(string resourceName)
        {
            // Any failure while reading, including a resource name that is not embedded (which
            // yields a null stream), returns an empty array instead of throwing.
            try
            {
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();

                using (var stream = assembly.GetManifestResourceStream(resourceName))
                {
                    using (var reader = new StreamReader(stream))
                        return Split(reader.ReadToEnd());
                }
            }
            catch
            {
                return new string[] { };
            }
        }

        /// <summary>
        /// Splits on lines holding only "GO". For example, "A" + NewLine + "GO" + NewLine + "B"
        /// gives { "A", "B" }.
        /// </summary>
        public static string[] Split(string s)
        {
            if (string.IsNullOrEmpty(s))
                return new string[] { };

            var result = new List<string>();

            // "GO" counts only when it sits on its own line, between two platform newlines.
            // Lowercase "go" or trailing spaces are not matched.
            var separator = Environment.NewLine + "GO" + Environment.NewLine;

            var j = s.IndexOf(separator);

            // A separator at index 0 does not split, so the whole string stays as one statement.
            if (j > 0)
            {
                result.Add(s.Substring(0, j));

                s = s.Remove(0, j + separator.Length);

                // Recursing on the remainder means a trailing separator leaves an empty string,
                // and that returns no extra statement.
                result.AddRange(Split(s));
            }
            else
            {
                result.Add(s);
            }

            return result.ToArray();
        }
    }
}
