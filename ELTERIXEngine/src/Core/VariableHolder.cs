/*
 * Holds settings as name and string-value pairs parsed from text, and converts a value only when
 * it is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ELTERIX.Engine.Core
{
    /// <summary>
    /// Engine settings read from "name value" lines, such as i_rendertarget_size 512.
    /// </summary>
    public class VariableHolder
    {
        private Dictionary<string, string> variables = new Dictionary<string, string>();

        public void ParseString(string text, char separator)
        {
            foreach (string line in text.Split(separator))
            {
                // This splits only at the first run of spaces or tabs, so "title a b" stores "a
                // b". Blank and name-only lines are skipped, and a repeated name keeps its last
                // value.
                string[] parts = line.Trim().Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                    variables[parts[0]] = parts[1].Trim();
            }
        }

        public int GetInt(string name)
        {
            return Convert.ToInt32(variables[name], CultureInfo.InvariantCulture);
        }
    }
}
