/*
 * Message types that the task system publishes and subscribes to through the kernel. Each carries
 * a task target, and the request and push commands also carry a result field next to it.
 */
using UniRx;
using uFrame.IOC;
using uFrame.Kernel;
using UnityEngine;
using GartaLin.Classes;
using GartaLin.Components;

namespace GartaLin
{
    public class RequestTaskWorkerFreeEvent
    {
        public bool isFree;
    }

    public class EventTaskCompleted
    {
        public ITaskTarget target;
    }

    public class EventTaskCreated
    {
        public ITaskTarget target;
    }

    public class EventTaskCancelled
    {
        public ITaskTarget target;
    }

    public class RequestTaskCmd
    {
        public ITaskTarget taskTarget;
        public Task result;
    }

    public class PushTaskCmd
    {
        public ITaskTarget taskTarget;
        public bool result;
    }

    public class CancelTaskCmd
    {
        public ITaskTarget taskTarget;
    }
}
