using System.Collections.Generic;
using GartaLin.Classes;
using uFrame.Kernel;
using UnityEngine;

namespace GartaLin.Services
{
    /// <summary>
    /// The scene's workers (the active WorkerEntity objects). It also answers their movers' path
    /// requests during Publish, with a straight path: to the point, or to the target's position.
    /// </summary>
    public class WorkerManager : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
            this.OnEvent<PathRequestEvent>().Subscribe(x =>
            {
                x.result = new PathResult() { walkPoints = new Vector3[] { x.to } };
            });

            this.OnEvent<PathAdvancedRequestEvent>().Subscribe(x =>
            {
                if (x.to != null)
                {
                    x.result = new PathResult() { walkPoints = new Vector3[] { x.to.transform.position } };
                }
            });
        }

        public List<WorkerEntity> GetAllWorkers()
        {
            return new List<WorkerEntity>(FindObjectsOfType<WorkerEntity>());
        }

        public bool IsHaveWorker(WorkerEntity.eWorkerType workerType)
        {
            return GetAllWorkers().Exists(x => x.workerType == workerType);
        }
    }
}
