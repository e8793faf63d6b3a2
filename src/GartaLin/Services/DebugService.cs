namespace GartaLin.Services
{
    public class DebugService
    {
        /// <summary>
        /// Opens every map level regardless of the profile.
        /// </summary>
        public static bool openmap;
    }
}
