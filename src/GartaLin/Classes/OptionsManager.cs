using UnityEngine;

namespace GartaLin.Classes
{
    public class OptionsManager
    {
        /// <summary>
        /// Spell tutorials on or off, kept in PlayerPrefs "option_tutorial" (1 or 0); on by default.
        /// </summary>
        public static bool Tutorial
        {
            get
            {
                return PlayerPrefs.GetInt("option_tutorial", 1) != 0;
            }
            set
            {
                PlayerPrefs.SetInt("option_tutorial", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }
}
