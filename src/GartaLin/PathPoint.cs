using UnityEngine;

namespace GartaLin
{
    /// <summary>
    /// A point of the map's paths; a character arriving on it moves to its sorting layer.
    /// </summary>
    public class PathPoint : MonoBehaviour
    {
        public int sortingLayerId;
    }
}
