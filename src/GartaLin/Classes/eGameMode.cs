namespace GartaLin.Classes
{
    /// <summary>
    /// The profile's game mode, kept in its storage under "game_mode" (int).
    /// </summary>
    public enum eGameMode
    {
        NORMAL,
        RELAX
    }
}
