/*
 * Saves and loads every UserProfile through one PlayerPrefs string. Save turns each storage value
 * into a tagged string with Encode and writes the list as JSON. Load parses that JSON back and
 * rebuilds the typed values with Decode. GetInstance creates the shared manager and loads it, so
 * PlayerPrefs is read once, on the first call. Changes to a profile's storage stay in memory until
 * Save runs.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

namespace GartaLin.Classes
{
    /// <summary>
    /// All profiles, kept in PlayerPrefs "profiles" as JSON: a list of {name, storage}, each
    /// storage value saved as a typed string ("i:5", "b:1", "f:0.5", "s:text").
    /// The current profile is the first one.
    /// </summary>
    public class UserProfileManager
    {
        public static UserProfileManager instance;

        public List<UserProfile> profiles = new List<UserProfile>();

        private const string prefsKey = "profiles";

        /// <summary>
        /// Storage is held as strings here, so each value's type survives JSON only through its
        /// tag. These are properties, not fields, because System.Text.Json serializes public
        /// properties by default.
        /// </summary>
        private class SavedProfile
        {
            public string name { get; set; }
            public Dictionary<string, string> storage { get; set; }
        }

        public static UserProfileManager GetInstance()
        {
            if (instance == null)
            {
                instance = new UserProfileManager();
                instance.Load();
            }
            return instance;
        }

        /// <summary>
        /// The current profile; with create, a first one is made when there is none, else null then.
        /// </summary>
        public UserProfile GetCurrentProfile(bool create = false)
        {
            if (profiles.Count == 0)
            {
                if (!create)
                {
                    return null;
                }
                // The new profile is saved at once, so it is in PlayerPrefs even if no later Save
                // happens.
                profiles.Add(new UserProfile() { name = "Player" });
                Save();
            }
            return profiles[0];
        }

        public void Save()
        {
            List<SavedProfile> saved = new List<SavedProfile>();
            foreach (UserProfile profile in profiles)
            {
                SavedProfile entry = new SavedProfile() { name = profile.name, storage = new Dictionary<string, string>() };
                foreach (KeyValuePair<string, object> pair in profile.storage)
                {
                    entry.storage[pair.Key] = Encode(pair.Value);
                }
                saved.Add(entry);
            }
            PlayerPrefs.SetString(prefsKey, JsonSerializer.Serialize(saved));
            PlayerPrefs.Save();
        }

        private void Load()
        {
            profiles.Clear();
            if (!PlayerPrefs.HasKey(prefsKey))
            {
                return;
            }
            List<SavedProfile> saved = JsonSerializer.Deserialize<List<SavedProfile>>(PlayerPrefs.GetString(prefsKey));
            foreach (SavedProfile entry in saved)
            {
                UserProfile profile = new UserProfile() { name = entry.name };
                foreach (KeyValuePair<string, string> pair in entry.storage)
                {
                    profile.storage[pair.Key] = Decode(pair.Value);
                }
                profiles.Add(profile);
            }
        }

        private static string Encode(object value)
        {
            if (value is int)
            {
                return "i:" + ((int) value).ToString(CultureInfo.InvariantCulture);
            }
            if (value is bool)
            {
                return (bool) value ? "b:1" : "b:0";
            }
            if (value is float)
            {
                // The "R" format round-trips the float, so 0.1f saved here parses back to the same
                // value.
                return "f:" + ((float) value).ToString("R", CultureInfo.InvariantCulture);
            }
            // Strings and every other type land here, so a double or a long comes back from Decode
            // as a string.
            return "s:" + System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object Decode(string text)
        {
            // Drops the one-letter tag and its colon: "i:5" gives "5", parsed to int 5, "b:1"
            // gives true and "b:0" gives false.
            string value = text.Substring(2);
            switch (text[0])
            {
                case 'i':
                    return int.Parse(value, CultureInfo.InvariantCulture);
                case 'b':
                    return value == "1";
                case 'f':
                    return float.Parse(value, CultureInfo.InvariantCulture);
                // The 's' tag and any unknown tag return the text after the tag as a string.
                default:
                    return value;
            }
        }
    }
}
