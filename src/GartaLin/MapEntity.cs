/*
 * Base map component; its virtual Awake and Update are both empty.
 */
using uFrame.Kernel;

namespace GartaLin
{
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
