using UnityEngine;

namespace GartaLin
{
    /// <summary>
    /// Counts time towards an interval; count is how many intervals it reports (-1: for ever).
    /// </summary>
    public class Timer
    {
        private float interval;
        private int count;
        private float time;

        public Timer(float interval, int count = -1)
        {
            this.interval = interval;
            this.count = count;
        }

        /// <summary>
        /// Adds deltaTime (Time.deltaTime when negative); true when an interval has passed.
        /// </summary>
        public bool Tick(float deltaTime = -1f)
        {
            if (count == 0)
            {
                return false;
            }
            time += deltaTime < 0 ? Time.deltaTime : deltaTime;
            if (time < interval)
            {
                return false;
            }
            time -= interval;
            if (count > 0)
            {
                count--;
            }
            return true;
        }
    }
}
