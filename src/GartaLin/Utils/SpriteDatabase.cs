using UnityEngine;

namespace GartaLin.Utils
{
    public class SpriteDatabase
    {
        /// <summary>
        /// The sprite at a Resources path, e.g. "icons/wood".
        /// </summary>
        public static Sprite GetSprite(string path)
        {
            return Resources.Load<Sprite>(path);
        }
    }
}
