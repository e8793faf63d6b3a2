/*
 * Wraps one parsed INI table and hands out section accessors. A missing table or section gives an
 * accessor over null keys, so its lookups return defaults.
 */
using IniParser.Model;

namespace GartaLin.Services
{
    /// <summary>
    /// A whole INI table; data may be null (a missing table).
    /// </summary>
    public class IniDataAcessor
    {
        private IniData data;

        public IniDataAcessor(IniData data)
        {
            this.data = data;
        }

        public IniSectionAccessor GetSection(string section)
        {
            SectionData sectionData = data != null ? data.Sections.GetSectionData(section) : null;
            return new IniSectionAccessor(sectionData != null ? sectionData.Keys : null);
        }

        /// <summary>
        /// One-call lookup: when the section lacks the key, defaultValue comes back, e.g. 3.
        /// </summary>
        public int GetInt(string section, string key, int defaultValue)
        {
            return GetSection(section).GetInt(key, defaultValue);
        }
    }
}
