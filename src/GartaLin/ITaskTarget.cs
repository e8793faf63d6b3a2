using UnityEngine;

namespace GartaLin
{
    /// <summary>
    /// Something a task works on; its task reports each status change to it.
    /// </summary>
    public interface ITaskTarget
    {
        Vector3 GetTaskMarkerPosition();

        void OnTaskStatus(Task.eTaskStatus status);
    }
}
