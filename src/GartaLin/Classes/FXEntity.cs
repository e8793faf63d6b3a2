/*
 * Starts or stops an effect by activating or deactivating its own game object.
 */
using UnityEngine;

namespace GartaLin.Classes
{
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
