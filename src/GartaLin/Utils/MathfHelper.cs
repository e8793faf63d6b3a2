/*
 * Random helpers built on UnityEngine.Random.
 */
using UnityEngine;

namespace GartaLin.Utils
{
    public static class MathfHelper
    {
        public static bool Chance(float percent)
        {
            // percent is on a 0-100 scale, so 25 gives true about a quarter of the time. It never
            // gives true at 0 or less, and always above 100.
            return Random.Range(0f, 100f) < percent;
        }

        /// <summary>
        /// An index drawn with a chance proportional to its priority; 0 when all are 0.
        /// </summary>
        public static int SelectIndexByPriorities(float[] priorities)
        {
            float sum = 0;
            for (int i = 0; i < priorities.Length; i++)
            {
                sum += priorities[i];
            }
            float value = Random.Range(0f, sum);
            for (int i = 0; i < priorities.Length; i++)
            {
                // Walks down the drawn value. With {1, 3} the sum is 4, so a draw of 2.5 passes
                // index 0 (2.5 > 1), drops to 1.5 and picks index 1. A priority of 0 is never
                // picked, because of the > 0 check.
                if (priorities[i] > 0 && value <= priorities[i])
                {
                    return i;
                }
                value -= priorities[i];
            }
            return 0;
        }
    }
}
