using uFrame.Kernel;

namespace GartaLin.Classes
{
    /// <summary>
    /// A kernel-aware object of the game.
    /// </summary>
    public class Entity : uFrameComponent
    {
        public virtual void Awake()
        {
        }
    }
}
