using System;
using System.Collections.Generic;
using System.Globalization;

namespace GartaLin.Classes
{
    /// <summary>
    /// A player's profile: everything it knows is kept in storage, saved by UserProfileManager.
    /// Values are int, bool, float or string.
    /// </summary>
    public class UserProfile
    {
        public string name;

        public Dictionary<string, object> storage = new Dictionary<string, object>();

        /// <summary>
        /// The stored value as T; default(T) when absent or not convertible.
        /// </summary>
        public T GetStorageObject<T>(string key)
        {
            object value;
            if (!storage.TryGetValue(key, out value) || value == null)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T) value;
            }
            try
            {
                return (T) Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public int GetStorageInt(string key)
        {
            return GetStorageObject<int>(key);
        }

        /// <summary>
        /// The key for the current game mode ("game_mode"): key itself in NORMAL, "relax_" + key in RELAX.
        /// </summary>
        public string MODE_PREFIX(string key)
        {
            return (eGameMode) GetStorageInt("game_mode") == eGameMode.RELAX ? "relax_" + key : key;
        }

        // Best score of the level in the current mode: int "level_<n>_score" (MODE_PREFIX).
        public int GetScore(int level)
        {
            return GetStorageInt(MODE_PREFIX(string.Format("level_{0}_score", level)));
        }

        // Best time of the level in seconds in the current mode: int "level_<n>_time" (MODE_PREFIX).
        public int GetTime(int level)
        {
            return GetStorageInt(MODE_PREFIX(string.Format("level_{0}_time", level)));
        }

        // The level was won in the current mode: bool "level_<n>_passed" (MODE_PREFIX).
        public bool IsLevelPassed(int level)
        {
            return GetStorageObject<bool>(MODE_PREFIX(string.Format("level_{0}_passed", level)));
        }

        // All parts of the puzzle are collected: bool "puzzle_<n>_completed".
        public bool IsPuzzleCompleted(int puzzle)
        {
            return GetStorageObject<bool>(string.Format("puzzle_{0}_completed", puzzle));
        }

        // The part (PuzzlePartEntity.GetPartId) is collected: bool "<partId>_collected".
        public bool IsPuzzleCollected(string partId)
        {
            return GetStorageObject<bool>(partId + "_collected");
        }

        public bool IsAchievementUnlocked(string achievementId)
        {
            return GetStorageObject<bool>(achievementId + "_unlocked");
        }

        // The map is to move on to the next level when opened: bool "move_map_forward".
        public bool GetMoveMapForward()
        {
            return GetStorageObject<bool>("move_map_forward");
        }

        public void SetMoveMapForward(bool value)
        {
            storage["move_map_forward"] = value;
        }

        // The castle is due after a level: bool "need_open_castle".
        public bool IsNeedOpenCastle()
        {
            return GetStorageObject<bool>("need_open_castle");
        }

        public void SetSpellUsed(eSpellType spellType)
        {
            storage["spell_used_" + spellType.ToString().ToLower()] = true;
        }

        public bool IsAllSpellsUsed()
        {
            foreach (eSpellType spellType in Enum.GetValues(typeof(eSpellType)))
            {
                if (!GetStorageObject<bool>("spell_used_" + spellType.ToString().ToLower()))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
