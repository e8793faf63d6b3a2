namespace GartaLin
{
    /// <summary>
    /// An amount of one resource type (a cost, a stock or a task's locked resources).
    /// </summary>
    [System.Serializable]
    public class Resource
    {
        public enum eResourceType
        {
            WOOD,
            STONE
        }

        public eResourceType Type;
        public int Count;
    }
}
