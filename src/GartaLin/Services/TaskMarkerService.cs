/*
 * Shows and hides pooled task markers over task targets in response to published commands. Normal
 * markers stay until a HideTaskMarkerCmd for their target arrives, and error markers are released
 * by Update when they report that they are done. Both lists are cleared when a scene unloads.
 * Other code can query whether a target has a marker and set the index on a task's markers.
 */
using System.Collections.Generic;
using GartaLin;
using GartaLin.Classes;
using UniRx;
using uFrame.IOC;
using uFrame.Kernel;
using UnityEngine;

namespace GartaLin.Services
{
    public class ShowTaskMarkerErrorCmd
    {
        public ITaskTarget target;
    }

    public class ShowTaskMarkerCmd
    {
        public ITaskTarget target;
        public bool isNormal = true;
    }

    public class HideTaskMarkerCmd
    {
        public ITaskTarget target;
    }

    public class TaskMarkerService : SystemServiceMonoBehavior
    {
        public TaskMarkerEntity original;
        public TaskMarkerNoEntity originalError;

        [Inject]
        public PoolService poolService;

        /// <summary>
        /// These lists track the pooled markers that are showing now; when a scene unloads they are
        /// cleared without releasing the markers to the pool.
        /// </summary>
        List<TaskMarkerEntity> taskMarkers = new List<TaskMarkerEntity>();
        List<TaskMarkerNoEntity> taskMarkerErrors = new List<TaskMarkerNoEntity>();

        public override void Setup()
        {
            base.Setup();
            // Both prefabs are registered with a count of 5 and are later fetched by their names.
            poolService.Register(original, 5);
            poolService.Register(originalError, 5);

            this.OnEvent<ShowTaskMarkerErrorCmd>().Subscribe(x => 
            {
                ShowErrorMarker(x.target);
            });

            this.OnEvent<ShowTaskMarkerCmd>().Subscribe(x => 
            {
                ShowMarker(x.target, x.isNormal);
            });
            

            this.OnEvent<HideTaskMarkerCmd>().Subscribe(x =>
            {
                HideMarker(x.target);
            });

            this.OnEvent<SceneLoaderEvent>().Where(x => x.State == SceneState.Unloaded).Subscribe(x =>
            {
                taskMarkers.Clear();
                taskMarkerErrors.Clear();
            });
        }

        void ShowMarker(ITaskTarget target, bool isNormal = true)
        {
            TaskMarkerEntity entity = poolService.Fetch(original.name) as TaskMarkerEntity;
            // Placement happens only here: the marker sits at the target's marker position at the
            // moment it is shown.
            entity.transform.position = target.GetTaskMarkerPosition();
            entity.target = target;
            entity.SetNormal(isNormal);
            
            taskMarkers.Add(entity);
        }

        private void ShowErrorMarker(ITaskTarget target)
        {
            TaskMarkerNoEntity entity = poolService.Fetch(originalError.name) as TaskMarkerNoEntity;
            entity.transform.position = target.GetTaskMarkerPosition();
            entity.target = target;
            
            taskMarkerErrors.Add(entity);
        }

        public void Update()
        {
            if (taskMarkerErrors.Count > 0)
            {

                // At most one finished error marker is released per frame, because of the break;
                // any others are released on later frames.
                for (int i = 0; i < taskMarkerErrors.Count; i++)
                {
                    if (taskMarkerErrors[i].IsNeedRelease())
                    {
                        poolService.Release(taskMarkerErrors[i]);
                        taskMarkerErrors.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        void HideMarker(ITaskTarget target)
        {
            for (int i = 0; i < taskMarkers.Count; i++)
            {
                // Only the first marker for this target is released, so if a target was shown
                // twice, it needs two hide commands.
                if (taskMarkers[i].target == target)
                {
                    poolService.Release(taskMarkers[i]);
                    taskMarkers.RemoveAt(i);
                    break;
                }
            }
        }

        public void SetMarkerIndex (Task task, int idx)
        {
            // Unlike HideMarker, this updates every marker whose target is the task's target.
            for (int i = 0; i < taskMarkers.Count; i++ )
            {
                if (taskMarkers[i].target == task.target)
                {
                    taskMarkers[i].SetIndex(idx);
                }
            }
        }

        /// <summary>
        /// Covers normal markers only; error markers are not checked.
        /// </summary>
        public bool HaveMarker (ITaskTarget target)
        {
            for (int i = 0; i < taskMarkers.Count; i++)
            {
                if (taskMarkers[i].target == target)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
