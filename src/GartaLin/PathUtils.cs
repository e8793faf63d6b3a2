using System.IO;

namespace GartaLin
{
    public class PathUtils
    {
        /// <summary>
        /// The file path in the current language's folder (TranslationsDataBase.GetLocPath());
        /// an absolute path stays as it is.
        /// </summary>
        public static string GetPath(string path)
        {
            return Path.Combine(TranslationsDataBase.GetLocPath(), path ?? string.Empty);
        }
    }
}
