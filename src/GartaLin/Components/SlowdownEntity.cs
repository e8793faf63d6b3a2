/*
 * A repairable map object that slows workers standing inside its area until its task is finished.
 * When the work timer ticks, it compares each worker's position with the bounds of its trigger
 * collider. It sends OnSlowdownEffectStart or OnSlowdownEffectStop only when a worker enters or
 * leaves, and tracks the current set in affectEntities. Finishing the task stops the particles,
 * stops scanning and releases every affected worker.
 */
using uFrame.Kernel;
using UnityEngine;
using GartaLin.Services;
using GartaLin.Classes;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GartaLin.Components
{
	public class SlowdownEntity : ResourceRepairable
	{
		List<WorkerEntity> affectEntities = new List<WorkerEntity>();
		Timer workTimer = new Timer(0.2f, -1);
		Bounds bounds;
		bool isEnabled = true;

		private WorkerManager workerManager;

		public FXEntity fx;
        public BoxCollider2D trigger;

		public override void Awake()
		{
			base.Awake();

			bounds = trigger.bounds;
			// Setting z to 0 lets the 2D worker positions, whose z is 0 after the cast, fall
			// inside the box whatever the collider's depth. The collider is then disabled, because
			// only its shape is used.
			bounds.center = new Vector3(bounds.center.x, bounds.center.y);
            trigger.enabled = false;
		}

		protected override IEnumerator Start()
		{
			fx.StartEmission();
			return base.Start();
		}

		public override void InitializeStates()
		{
			var stateTransforms = new List<Transform>();
			for(int i = 0; i < transform.childCount; i ++)
			{
				var child = transform.GetChild(i);
				// Children whose names start with an underscore are left out of the state list and
				// stay active.
				if(child.name.StartsWith("_")) continue;

			    stateTransforms.Add(child);
                child.gameObject.SetActive(false);
			}
			this.stateTransforms = stateTransforms.ToArray();
		}

		public override void KernelLoaded()
		{
		    base.KernelLoaded();
			workerManager = uFrameKernel.Container.Resolve<WorkerManager>();
		}

		public override void Update()
		{
			base.Update();

			if(workerManager == null) return;

			// workerManager is only set in KernelLoaded, so nothing is scanned before then.
			if(workTimer.Tick() && isEnabled)
			{
                var workers = workerManager.GetAllWorkers();
				for(int i=0;i<workers.Count;i++)
				{
					var contain = bounds.Contains((Vector2)workers[i].transform.position);
					int existAtEffectEntities = affectEntities.IndexOf(workers[i]);
					// Messages go out only on transitions: a worker inside the area gets one start
					// message, and one stop message when it leaves.
					if(existAtEffectEntities>-1 && contain == false)
					{
						affectEntities[existAtEffectEntities].SendMessage("OnSlowdownEffectStop", SendMessageOptions.DontRequireReceiver);
						affectEntities.RemoveAt(existAtEffectEntities);
					}
					else if(existAtEffectEntities<0 && contain == true)
					{
						affectEntities.Add(workers[i]);
						workers[i].SendMessage("OnSlowdownEffectStart", SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}

		public override void OnTaskFinished()
		{
			base.OnTaskFinished();

			fx.StopEmission();
			// With isEnabled cleared, Update stops scanning, so no worker receives a new start
			// message after this.
			isEnabled = false;
            StopEffect();
        }

		private void StopEffect()
		{
		    for (int i = 0; i < affectEntities.Count; i++)
		    {
		        affectEntities[i].SendMessage("OnSlowdownEffectStop", SendMessageOptions.DontRequireReceiver);
		    }
            affectEntities.Clear();
        }

		private void OnDisable()
		{
		}
	}
}
