/*
 * Loads a Sprite from a Resources path; gives null when no sprite is there.
 */
using UnityEngine;

namespace GartaLin.Utils
{
    public class SpriteDatabase
    {
        public static Sprite GetSprite(string path)
        {
            return Resources.Load<Sprite>(path);
        }
    }
}
