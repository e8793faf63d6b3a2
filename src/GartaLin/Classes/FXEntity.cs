using UnityEngine;

namespace GartaLin.Classes
{
    /// <summary>
    /// An effect that is on while its object is active.
    /// </summary>
    public class FXEntity : MonoBehaviour
    {
        public void StartEmission()
        {
            gameObject.SetActive(true);
        }

        public void StopEmission()
        {
            gameObject.SetActive(false);
        }
    }
}
