using UnityEngine;

namespace GartaLin.Classes
{
    /// <summary>
    /// The marker over a task's target: normal or not, with the task's index.
    /// </summary>
    public class TaskMarkerEntity : MonoBehaviour
    {
        public ITaskTarget target;
        public bool isNormal = true;
        public int index;

        public void SetNormal(bool isNormal)
        {
            this.isNormal = isNormal;
        }

        public void SetIndex(int index)
        {
            this.index = index;
        }
    }

    /// <summary>
    /// The error marker over a target; it asks to be released lifetime seconds after it shows.
    /// </summary>
    public class TaskMarkerNoEntity : MonoBehaviour
    {
        public ITaskTarget target;
        public float lifetime = 1f;

        private float shownTime;

        public void OnEnable()
        {
            shownTime = Time.time;
        }

        public bool IsNeedRelease()
        {
            return Time.time - shownTime >= lifetime;
        }
    }
}
