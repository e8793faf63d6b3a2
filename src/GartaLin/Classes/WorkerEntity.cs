using GartaLin.Interfaces;
using UnityEngine;

namespace GartaLin.Classes
{
    /// <summary>
    /// A worker of the level; a Mover on the same object walks it. Inside a slowdown zone it moves
    /// and animates at slowdownFactor.
    /// </summary>
    public class WorkerEntity : Entity, IMoveableCharacter
    {
        public enum eWorkerType
        {
            WORKER,
            BUILDER,
            MINER
        }

        public eWorkerType workerType = eWorkerType.WORKER;
        public float speed = 2f;
        public float animatorSpeed = 1f;
        public float slowdownFactor = 0.5f;

        /// <summary>
        /// Working at its task, the worker stays put (Mover.lockFreeMoveWhileOrdered).
        /// </summary>
        public bool isWorking;

        private int slowdowns;

        public bool CanMove()
        {
            return !isWorking;
        }

        public void SetMapLayer(int layer)
        {
            GetComponent<SpriteRenderer>().sortingLayerID = layer;
        }

        public float GetCurrentSpeed()
        {
            return speed * GetSpeedFactor();
        }

        public float GetAnimatorSpeed()
        {
            return animatorSpeed * GetSpeedFactor();
        }

        private float GetSpeedFactor()
        {
            return slowdowns > 0 ? slowdownFactor : 1f;
        }

        // Counted, so overlapping zones keep the worker slow until it has left them all.
        private void OnSlowdownEffectStart()
        {
            slowdowns++;
            UpdateMover();
        }

        private void OnSlowdownEffectStop()
        {
            if (slowdowns > 0)
            {
                slowdowns--;
            }
            UpdateMover();
        }

        private void UpdateMover()
        {
            Mover mover = GetComponent<Mover>();
            if (mover != null)
            {
                mover.UpdateSpeed();
            }
        }
    }
}
