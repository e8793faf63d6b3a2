using System.Collections;
using GartaLin.Components;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GartaLin.Classes
{
    /// <summary>
    /// A broken map object that a worker of workerType repairs for cost. stateTransforms are its
    /// looks, one shown at a time: the first while broken, the last once repaired. Hover and press
    /// show the cost in the scene's UIHintResources.
    /// </summary>
    public class ResourceRepairable : ResourceMapEntity, IPointerEnterHandler, IPointerDownHandler
    {
        public Resource[] cost = new Resource[0];
        public WorkerEntity.eWorkerType workerType = WorkerEntity.eWorkerType.WORKER;
        public Transform[] stateTransforms = new Transform[0];
        public bool isRepaired;

        protected override IEnumerator Start()
        {
            InitializeStates();
            ShowState(isRepaired ? stateTransforms.Length - 1 : 0);
            return base.Start();
        }

        /// <summary>
        /// Gathers stateTransforms when they are not set in the inspector.
        /// </summary>
        public virtual void InitializeStates()
        {
        }

        protected void ShowState(int index)
        {
            for (int i = 0; i < stateTransforms.Length; i++)
            {
                stateTransforms[i].gameObject.SetActive(i == index);
            }
        }

        public override void OnTaskStatus(Task.eTaskStatus status)
        {
            if (status == Task.eTaskStatus.FINISHED)
            {
                OnTaskFinished();
            }
        }

        public virtual void OnTaskFinished()
        {
            isRepaired = true;
            ShowState(stateTransforms.Length - 1);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            ShowCost(false);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            ShowCost(true);
        }

        private void ShowCost(bool click)
        {
            UIHintResources hint = FindObjectOfType<UIHintResources>();
            if (hint != null)
            {
                hint.Setup(cost, true, workerType, click);
            }
        }
    }
}
