namespace GartaLin
{
    /// <summary>
    /// A short alias of a class (SpellService is "ss").
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class WBClassAlias : System.Attribute
    {
        public WBClassAlias(string alias)
        {
        }
    }
}
