/*
 * Reads typed values from one INI section. Every getter goes through GetString, which returns the
 * default when the section or key is missing. The number getters parse with invariant culture.
 */
using System.Globalization;
using IniParser.Model;

namespace GartaLin.Services
{
    /// <summary>
    /// One INI section; a missing section (keys null), key or unreadable value gives the default.
    /// </summary>
    public class IniSectionAccessor
    {
        private KeyDataCollection keys;

        public IniSectionAccessor(KeyDataCollection keys)
        {
            this.keys = keys;
        }

        public string GetString(string key, string defaultValue)
        {
            if (keys == null || !keys.ContainsKey(key))
            {
                return defaultValue;
            }
            return keys[key];
        }

        public int GetInt(string key, int defaultValue)
        {
            int value;
            // A missing key arrives as null, which TryParse rejects, so the default returns. "12"
            // gives 12, but "1.5" fails under NumberStyles.Integer.
            return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public float GetFloat(string key, float defaultValue)
        {
            float value;
            // Invariant culture: "0.5" reads as 0.5 whatever the device locale.
            return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>
        /// "true"/"false" in any case, or "1"/"0".
        /// </summary>
        public bool GetBool(string key, bool defaultValue)
        {
            string text = GetString(key, null);
            bool value;
            // Checked before bool.TryParse, which takes only true/false text; "yes" falls to the
            // default.
            if (text == "1" || text == "0")
            {
                return text == "1";
            }
            return bool.TryParse(text, out value) ? value : defaultValue;
        }
    }
}
