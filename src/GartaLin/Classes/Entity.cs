/*
 * A uFrame component base that adds only an empty, overridable Awake.
 */
using uFrame.Kernel;

namespace GartaLin.Classes
{
    public class Entity : uFrameComponent
    {
        public virtual void Awake()
        {
        }
    }
}
