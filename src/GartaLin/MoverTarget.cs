using UnityEngine;

namespace GartaLin
{
    /// <summary>
    /// One point of a Mover's queue.
    /// </summary>
    public abstract class MoverTarget
    {
        public abstract Vector3 GetPosition();

        /// <summary>
        /// Reached within 0.01 units, z left out.
        /// </summary>
        public virtual bool IsComplete(Vector3 position)
        {
            return Vector2.Distance(position, GetPosition()) < 0.01f;
        }

        public virtual void Complete(Mover mover)
        {
        }
    }

    public class MoverTargetPosition : MoverTarget
    {
        public Vector3 position;

        public MoverTargetPosition(Vector3 position)
        {
            this.position = position;
        }

        public override Vector3 GetPosition()
        {
            return position;
        }
    }

    /// <summary>
    /// A walk point of a path; arriving on a PathPoint hands it to the mover.
    /// </summary>
    public class MoverTargetPathPosition : MoverTargetPosition
    {
        public MoverTargetPathPosition(Vector3 walkPoint, PathResult path) : base(walkPoint)
        {
        }

        public override void Complete(Mover mover)
        {
            foreach (PathPoint p in Object.FindObjectsOfType<PathPoint>())
            {
                if (Vector2.Distance(p.transform.position, position) < 0.01f)
                {
                    mover.CompletePathPoint(p);
                }
            }
        }
    }
}
