using UnityEngine;
using UnityEngine.UI;

namespace GartaLin.Classes
{
    /// <summary>
    /// The marker over a task's target: dimmed when not normal, with the task's place in the queue.
    /// </summary>
    public class TaskMarkerEntity : MonoBehaviour
    {
        public ITaskTarget target;
        public SpriteRenderer icon;
        public Text indexText;

        public void SetNormal(bool isNormal)
        {
            icon.color = isNormal ? Color.white : new Color(1f, 1f, 1f, 0.5f);
        }

        public void SetIndex(int index)
        {
            indexText.text = (index + 1).ToString();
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
