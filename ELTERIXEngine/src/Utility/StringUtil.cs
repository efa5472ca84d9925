using System.Globalization;

namespace ELTERIX.Engine.Utility
{
    public static class StringUtil
    {
        /// <summary>
        /// Parses with a decimal point whatever the machine's locale.
        /// </summary>
        public static float ToFloat(string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
