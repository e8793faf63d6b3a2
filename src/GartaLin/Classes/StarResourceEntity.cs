/*
 * Tags a star with one of four kinds and places it at a given point when it drops.
 */
using UnityEngine;

namespace GartaLin.Classes
{
    /// <summary>
    /// A bonus star (pooled by StarGeneratorService).
    /// </summary>
    public class StarResourceEntity : MonoBehaviour
    {
        public enum eStarType
        {
            SCORE,
            DAYTIME,
            TIME,
            SPELL
        }

        public eStarType starType;

        /// <summary>
        /// Only the position changes; starType and other state stay as they were.
        /// </summary>
        public void DropFrom(Vector3 position)
        {
            transform.position = position;
        }
    }
}
