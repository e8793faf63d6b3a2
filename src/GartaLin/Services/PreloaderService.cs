using UnityEngine.SceneManagement;
using uFrame.Kernel;

namespace GartaLin.Services
{
    public class PreloaderService : SystemServiceMonoBehavior
    {
        public static PreloaderService instance;

        public void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// fast: skip the loading screen; there is none here, so both load the scene alike.
        /// </summary>
        public void LoadScene(string name, bool fast = false)
        {
            SceneManager.LoadScene(name);
        }
    }
}
