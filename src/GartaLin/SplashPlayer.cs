using System.IO;
using UnityEngine;

namespace GartaLin
{
    public class SplashPlayer
    {
        /// <summary>
        /// A sprite of the whole image file (PNG or JPEG), pivot in the middle; null when the file is missing.
        /// </summary>
        public static Sprite GetSprite(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(filePath));
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = Path.GetFileNameWithoutExtension(filePath);
            return sprite;
        }
    }
}
