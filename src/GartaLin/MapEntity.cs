using uFrame.Kernel;

namespace GartaLin
{
    /// <summary>
    /// An object placed on the level's map.
    /// </summary>
    public class MapEntity : uFrameComponent
    {
        public virtual void Awake()
        {
        }

        public virtual void Update()
        {
        }
    }
}
