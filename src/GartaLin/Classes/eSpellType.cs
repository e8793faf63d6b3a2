namespace GartaLin.Classes
{
    /// <summary>
    /// Spell types; the levels' "baffs" setting names them in lower case.
    /// </summary>
    public enum eSpellType
    {
        FREEZE,
        SPEED,
        TIMETRAVEL
    }
}
