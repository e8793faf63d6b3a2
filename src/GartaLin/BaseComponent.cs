/*
 * A uFrame component base whose Unity Update forwards to the overridable OnUpdate.
 */
using uFrame.Kernel;

namespace GartaLin
{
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
