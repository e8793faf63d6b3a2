/*
 * Moves a character along a queue of MoverTarget waypoints and keeps its Animator and footstep
 * sound in step. MoveTo publishes a path request event, expects a handler to fill in its result
 * synchronously, and enqueues one target per walk point. OnUpdate then walks toward the front
 * target each frame and dequeues it once it reports completion. A pause, an empty queue or a
 * worker that may not move stops both the movement and the looping sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GartaLin
{
	public class Mover : BaseComponent
	{
		public float speed = 2;
		public Animator animator;

		public bool lockFreeMoveWhileOrdered = false;

		/// <summary>
		/// Found among the children in Awake; it supplies the speed, the animator speed and the map
		/// layer.
		/// </summary>
		protected Interfaces.IMoveableCharacter character;

		protected Queue<MoverTarget> targetQueue = new Queue<MoverTarget>();
		protected AudioSource soundClip;

		protected bool isLerpOrientation = true;
		protected float lerpSpeed = 10;

		protected bool isPaused = false;

		public override void Awake()
		{
			base.Awake();

			animator = GetComponentInChildren<Animator>();
			character = GetComponentInChildren<Interfaces.IMoveableCharacter>();
			soundClip = GetComponent<AudioSource>();
		}

		public void CompletePathPoint(PathPoint p)
		{
			character.SetMapLayer(p.sortingLayerId);
		}

		public bool CanMove()
		{
			// The worker decides only when the lock flag is set and the character is a
			// WorkerEntity; in every other case the mover may move.
			if(lockFreeMoveWhileOrdered && character is Classes.WorkerEntity)
			{
				return (character as Classes.WorkerEntity).CanMove();
			}

			return true;
		}

		private Vector3 previousOrientation = Vector2.one;

		public override void OnUpdate()
		{
			if(IsHaveTarget() && !isPaused && CanMove()){
				if(soundClip != null)
				{
					if(!soundClip.isPlaying) soundClip.Play();
				}

				var currentTarget = targetQueue.Peek();
				SetOrientation(transform.position, currentTarget.GetPosition());

				Move(currentTarget);
				if(currentTarget.IsComplete(transform.position))
				{
					// Complete runs before Dequeue, so while it runs this target is still at the
					// front of the queue.
					currentTarget.Complete(this);
					targetQueue.Dequeue();
				}
			}
			else if(soundClip != null)
			{
				if(soundClip.isPlaying) soundClip.Stop();
			}

			// Runs every frame, moving or not, so the animator falls back to speed 0 when movement
			// stops.
			SetSpeed();
			UpdateAnimatorSpeed();
		}

		public virtual void SetSpeed()
		{
			if(animator == null) return;

			if(IsHaveTarget() && !isPaused && CanMove())
			{
				animator.SetFloat("speed", speed);
			}
			else
			{
				animator.SetFloat("speed", 0);
			}
		}

		public virtual void SetOrientation(Vector3 from, Vector3 to)
		{
			Vector2 direction = (Vector2)(to - from);
			direction.Normalize();

			Vector3 lerped = Vector2.Lerp(previousOrientation, direction, Time.deltaTime*lerpSpeed);
			// Turns are smoothed at lerpSpeed, but a change with a dot product below 0.3, roughly
			// over 72 degrees, snaps at once. A zero direction, when the character is already at
			// the target, gives a dot of 0 and snaps as well.
			if(Vector2.Dot(previousOrientation, direction)<0.3f || !isLerpOrientation)
			{
				lerped = direction;
			}

			animator.SetFloat("v_orientation", lerped.y);
	        animator.SetFloat("h_orientation", lerped.x);

			previousOrientation = lerped;
		}

		public virtual void Move(MoverTarget target)
		{
			// Positions are cast to Vector2, so z becomes 0 after each step; the distance per
			// frame is speed*deltaTime.
			transform.position = Vector3.MoveTowards((Vector2)transform.position, (Vector2)target.GetPosition(), speed*Time.deltaTime);
		}

		public virtual void Push(MoverTarget target)
		{
			targetQueue.Enqueue(target);
		}

		public virtual void Push(MoverTarget[] targets)
		{
			for(int i=0;i<targets.Length;i++)
			{
				Push(targets[i]);
			}
		}

		public virtual void Clear()
		{
			targetQueue.Clear();
		}

		public virtual bool IsHaveTarget()
		{
			return targetQueue.Count>0;
		}

		public virtual bool IsMoving()
		{
			return !IsPaused() && IsHaveTarget();
		}

		public virtual void LookAt(Vector3 target)
		{
			Vector2 direction = (Vector2)(target - transform.position);
			direction.Normalize();

			animator.SetFloat("v_orientation", direction.y);
            animator.SetFloat("h_orientation", direction.x);
		}

		public void UpdateSpeed()
		{
			speed = character.GetCurrentSpeed();
		}

		public void UpdateAnimatorSpeed()
		{
			if(animator != null)
			{
				animator.speed = character.GetAnimatorSpeed();
			}
		}

		/// <summary>
		/// Appends to the queue without clearing it, so call Clear first to replace the current
		/// route. Nothing is queued unless a handler sets a valid result.
		/// </summary>
		public virtual void MoveTo(GameObject gameObject, int slotIdx = 0)
		{
			speed = character.GetCurrentSpeed();
			var eventRequest = new PathAdvancedRequestEvent(){ from = this.gameObject, to = gameObject, slot = slotIdx };
			Publish(eventRequest);

			if(eventRequest.result!=null && eventRequest.result.IsValid())
			{
				for(int i=0;i<eventRequest.result.walkPoints.Length;i++)
				{
					Push(new MoverTargetPathPosition(eventRequest.result.walkPoints[i], eventRequest.result));
				}
			}
		}

		public virtual void MoveTo(Vector3 targetVec3)
		{
			speed = character.GetCurrentSpeed();
			var eventRequest = new PathRequestEvent(){ from = transform.position, to = targetVec3 };
			Publish(eventRequest);

			if(eventRequest.result.IsValid())
			{
				for(int i=0;i<eventRequest.result.walkPoints.Length;i++)
				{
					Push(new MoverTargetPosition(eventRequest.result.walkPoints[i]));
				}
			}
		}

		public virtual MoverTarget GetNextPoint()
		{
			// Index 0 is the target being walked to, so the next point is index 1; the result is
			// null when fewer than two are queued.
			MoverTarget[] moverTargets = targetQueue.ToArray();
			if(moverTargets.Length>1)
			{
				return moverTargets[1];
			}
			else return null;
		}

		public virtual bool NextPointIs(PathPoint p)
		{
			MoverTarget[] moverTargets = targetQueue.ToArray();
			if(moverTargets.Length>1)
			{
				// Positions within 0.01 units of each other count as the same point.
				if (Vector2.Distance(moverTargets[1].GetPosition(), p.transform.position) < 0.01f) {
					return true;
				}
			}

			return false;
		}

		public virtual void TogglePause(bool flag)
		{
			isPaused = flag;
		}

		public virtual void SkipPoint()
		{
			// Queue.Dequeue throws InvalidOperationException when the queue is empty.
			targetQueue.Dequeue();
		}

		public virtual bool IsPaused()
		{
			return isPaused;
		}
	}
}
