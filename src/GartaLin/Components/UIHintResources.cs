/*
 * Fills a row of hint slots with resource costs and colours each one red when the player cannot
 * cover it. Setup has two layouts. For the plain WORKER type, slots map one-to-one onto resources.
 * For any other worker type, slot 0 shows the worker requirement via BrotherHandler, and the
 * resources shift one slot to the right. The resource and worker managers are fetched lazily from
 * the uFrame container unless assigned first.
 */
using GartaLin.Classes;
using GartaLin.Services;
using GartaLin.Utils;
using uFrame.Kernel;
using UnityEngine;

namespace GartaLin.Components
{
    public class UIHintResources : MonoBehaviour
    {
        /// <summary>
        /// Collected once in Awake in hierarchy order, which sets which slot is slot 0.
        /// </summary>
        private UIHintResourceSlot[] slots;

        private ResourceManager _resourceManager;

        private WorkerManager _workerManager;

        private readonly Color mColor = new Color(0.14117648f, 0.03529412f, 0.003921569f, 255f);

        /// <summary>
        /// Resolved from the container on first use; the setter lets a caller supply an instance
        /// instead.
        /// </summary>
        public ResourceManager resourceManager
        {
            get
            {
                if (this._resourceManager == null)
                {
                    this._resourceManager = uFrameKernel.Container.Resolve<ResourceManager>();
                }
                return this._resourceManager;
            }

            set
            {
                _resourceManager = value;
            }
        }

        public WorkerManager workerManager
        {
            get
            {
                if (this._workerManager == null)
                {
                    this._workerManager = uFrameKernel.Container.Resolve<WorkerManager>();
                }
                return this._workerManager;
            }

            set
            {
                _workerManager = value;
            }
        }

        public void Awake()
        {
            this.slots = base.GetComponentsInChildren<UIHintResourceSlot>();
        }

        /// <summary>
        /// Shows a "1" with the worker icon. If the player has no worker of that type, the text
        /// turns red, and on click it changes to "-1" and the matching buildings are marked. If the
        /// worker exists, a click hides the slot.
        /// </summary>
        private void BrotherHandler(UIHintResourceSlot slot, WorkerEntity.eWorkerType workerType, bool click)
        {
            slot.gameObject.SetActive(true);

            slot.SetText("1");
            // Icon paths use the lowercased enum name under Icons/SimpleResources/.
            slot.SetIcon("Icons/SimpleResources/" + workerType.ToString().ToLower());
            slot.SetTextColor(this.mColor);

            if (!workerManager.IsHaveWorker(workerType))
            {
                slot.SetTextColor(Color.red);
                if (click)
                {
                    slot.SetText("-1");
                    MarkBuilding(workerType);
                }
            }
            else
            {
                if (click)
                {
                    slot.gameObject.SetActive(false);
                }
            }
        }

        private void MarkBuilding(WorkerEntity.eWorkerType workerType)
        {
            // Publishes an error marker for every living building of the given worker type found
            // in the scene.
            LivingBuilding[] buildings = UnityEngine.Object.FindObjectsOfType<LivingBuilding>();
            foreach(LivingBuilding building in buildings)
            {
                if (building.workerType == workerType)
                {
                    uFrameKernel.Instance.Publish(new ShowTaskMarkerErrorCmd() { target = building });
                }
            }
        }

        public void Setup(Resource[] resources, bool checkResources = false, WorkerEntity.eWorkerType workerType = WorkerEntity.eWorkerType.WORKER, bool click = false)
        {
            // WORKER means no extra worker requirement, so every slot is used for resources.
            if (workerType == WorkerEntity.eWorkerType.WORKER)
            {
                for (int i = 0; i < this.slots.Length; i++)
                {
                    if (i < resources.Length)
                    {
                        this.slots[i].gameObject.SetActive(true);
                        this.slots[i].SetText(resources[i].Count.ToString());
                        this.slots[i].SetIcon("Icons/SimpleResources/" + resources[i].Type.ToString().ToLower());
                        this.slots[i].SetTextColor(this.mColor);
                        if (checkResources)
                        {
                            // Red when stock is below the cost, or when the count is negative.
                            if (this.resourceManager.GetCount(resources[i].Type) < resources[i].Count || resources[i].Count < 0)
                            {
                                this.slots[i].SetTextColor(Color.red);
                            }
                        }
                    }
                    else
                    {
                        this.slots[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Slot i shows resources[i-1]. With 5 slots and 3 resources, slots 1 to 3 show
                // resources 0 to 2 and slot 4 is hidden; resources beyond the slot count are not
                // shown.
                BrotherHandler(slots[0], workerType, click);

                for (int i = 1; i < this.slots.Length; i++)
                {
                    if (i < resources.Length + 1)
                    {
                        this.slots[i].gameObject.SetActive(true);
                        this.slots[i].SetText(resources[i-1].Count.ToString());
                        this.slots[i].SetIcon("Icons/SimpleResources/" + resources[i-1].Type.ToString().ToLower());
                        this.slots[i].SetTextColor(this.mColor);
                        if (checkResources)
                        {
                            if (this.resourceManager.GetCount(resources[i-1].Type) < resources[i-1].Count || resources[i-1].Count < 0)
                            {
                                this.slots[i].SetTextColor(Color.red);
                            }
                        }
                    }
                    else
                    {
                        this.slots[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
