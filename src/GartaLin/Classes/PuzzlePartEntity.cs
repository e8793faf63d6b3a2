namespace GartaLin.Classes
{
    public class PuzzlePartEntity
    {
        /// <summary>
        /// Every level holds one puzzle part; level 5 gives "puzzle_part_5".
        /// </summary>
        public static string GetPartId(int level)
        {
            return string.Format("puzzle_part_{0}", level);
        }
    }
}
