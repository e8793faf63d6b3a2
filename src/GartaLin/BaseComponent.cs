using uFrame.Kernel;

namespace GartaLin
{
    /// <summary>
    /// A kernel-aware component whose OnUpdate runs every frame.
    /// </summary>
    public class BaseComponent : uFrameComponent
    {
        public virtual void Awake()
        {
        }

        public void Update()
        {
            OnUpdate();
        }

        public virtual void OnUpdate()
        {
        }
    }
}
