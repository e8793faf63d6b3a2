using UnityEngine;

namespace GartaLin
{
    /// <summary>
    /// Plays the named effect at position for timeout seconds.
    /// </summary>
    public class PlayFXCmd
    {
        public string fxName;
        public Vector3 position;
        public float timeout;
    }

    /// <summary>
    /// Points an arrow at target for timeout seconds, drawn at scale.
    /// </summary>
    public class ShowArrowCmd
    {
        public Component target;
        public float timeout;
        public float scale;
    }
}
