using System.Collections.Generic;
using System.IO;
using IniParser;
using IniParser.Model;
using UnityEngine;

namespace GartaLin.Services
{
    /// <summary>
    /// The INI tables shipped in StreamingAssets/config/&lt;table&gt;.ini, each read once.
    /// A missing table or section reads as empty, so every lookup gives the caller's default.
    /// </summary>
    public class ConfigDatabase
    {
        public static ConfigDatabase instance = new ConfigDatabase();

        private Dictionary<string, IniData> tables = new Dictionary<string, IniData>();

        public static ConfigDatabase GetProjectInstance()
        {
            if (instance == null)
            {
                instance = new ConfigDatabase();
            }
            return instance;
        }

        public IniDataAcessor GetTable(string table)
        {
            IniData data;
            if (!tables.TryGetValue(table, out data))
            {
                string path = Path.Combine(Application.streamingAssetsPath, "config", table + ".ini");
                data = File.Exists(path) ? new FileIniDataParser().ReadFile(path) : null;
                tables[table] = data;
            }
            return new IniDataAcessor(data);
        }

        public IniSectionAccessor GetSection(string table, string section)
        {
            return GetTable(table).GetSection(section);
        }
    }
}
