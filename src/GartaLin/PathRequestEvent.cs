using UnityEngine;

namespace GartaLin
{
    public class PathResult
    {
        public Vector3[] walkPoints;

        public bool IsValid()
        {
            return walkPoints != null && walkPoints.Length > 0;
        }
    }

    /// <summary>
    /// A command that carries its reply: the handler fills result during Publish.
    /// </summary>
    public class PathRequestEvent
    {
        public Vector3 from;
        public Vector3 to;
        public PathResult result;
    }

    /// <summary>
    /// A path from one object to another (slot: which of the target's places).
    /// </summary>
    public class PathAdvancedRequestEvent
    {
        public GameObject from;
        public GameObject to;
        public int slot;
        public PathResult result;
    }
}
