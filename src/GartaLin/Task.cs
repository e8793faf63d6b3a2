/*
 * Holds a task's status and its target. Each transition method sets the status and reports it to
 * the target's OnTaskStatus, but only when the task is in slot 0. A new task starts as PENDING, or
 * as ORDERED when isPending is false. Complete also publishes EventTaskCompleted through the
 * kernel for every slot.
 */
using uFrame.Kernel;
using UnityEngine;

namespace GartaLin
{
    public class Task
    {
        public enum eTaskStatus
        {
            ORDERED,
            PENDING,
            PREPARING,
            WAITING_OTHERS,
            RUNNING,
            FINISHED,
            CANCELLED
        }

        public eTaskStatus status;
        public ITaskTarget target;
        public int slotIndex;
        /// <summary>
        /// Stored as given, and may be null; this class does not read it.
        /// </summary>
        public Resource[] lockedResources;

        /// <summary>
        /// The target is called at once in Pending or Ordered, so when slotIndex is 0 it must not
        /// be null.
        /// </summary>
        public Task(ITaskTarget target, int slotIndex = 0, Resource[] lockedResources = null, bool isPending = true)
        {
            this.lockedResources = lockedResources;
            this.target = target;
            this.slotIndex = slotIndex;
            if (isPending)
            {
                Pending();
            }
            else
            {
                Ordered();
            }
        }

        public void Pending()
        {
            status = eTaskStatus.PENDING;
            // Tasks in slots other than 0 change status without notifying the target, so the
            // target only sees what slot 0 does.
            if (slotIndex == 0)
            {
                target.OnTaskStatus(status);
            }
        }
        public void Ordered()
        {
            status = eTaskStatus.ORDERED;
            if (slotIndex == 0)
            {
                target.OnTaskStatus(status);
            }
        }
        public void Running()
        {
            status = eTaskStatus.RUNNING;
            if (slotIndex == 0)
            {
                target.OnTaskStatus(status);
            }
        }
        public void Complete()
        {
            status = eTaskStatus.FINISHED;
            if (slotIndex == 0)
            {
                target.OnTaskStatus(status);
            }
            // This goes out no matter which slot the task is in, unlike the OnTaskStatus calls.
            uFrameKernel.Instance.Publish(new EventTaskCompleted()
            {
                target = target
            });
        }
        public void Preparing()
        {
            status = eTaskStatus.PREPARING;
            if (slotIndex == 0)
            {
                target.OnTaskStatus(status);
            }
        }
        public void Cancelled()
        {
            status = eTaskStatus.CANCELLED;
            if (slotIndex == 0)
            {
                target.OnTaskStatus(status);
            }
        }
        public void WaitingOthers()
        {
            status = eTaskStatus.WAITING_OTHERS;
            if (slotIndex == 0)
            {
                target.OnTaskStatus(status);
            }
        }
    }
}
