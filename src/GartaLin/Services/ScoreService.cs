namespace GartaLin.Services
{
    public class ScoreService
    {
        /// <summary>
        /// Profile key of the level's best star count (int 0-3), read through MODE_PREFIX.
        /// </summary>
        public static string GetKeyBestStarsRecord(int level)
        {
            return string.Format("level_{0}_best_stars", level);
        }
    }
}
