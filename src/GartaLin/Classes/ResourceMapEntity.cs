using UnityEngine;

namespace GartaLin.Classes
{
    public class OnResourceHitEvent
    {
        public ResourceMapEntity target;
    }

    /// <summary>
    /// A map object that tasks work on; its effects and markers sit at fxOffset from it.
    /// </summary>
    public class ResourceMapEntity : MapEntity, ITaskTarget
    {
        public Vector3 fxOffset = Vector3.zero;

        public Vector3 GetFXPosition()
        {
            return transform.position + fxOffset;
        }

        public virtual Vector3 GetTaskMarkerPosition()
        {
            return GetFXPosition();
        }

        public virtual void OnTaskStatus(Task.eTaskStatus status)
        {
        }
    }
}
