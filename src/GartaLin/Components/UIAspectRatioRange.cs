/*
 * Sets a sibling AspectRatioFitter's ratio to the screen's width over height, clamped to [min,
 * max], and recomputes only when the screen size changes; without a fitter the component disables
 * itself.
 */
using UnityEngine;

using UnityEngine.UI;

namespace GartaLin.Components {
	public class UIAspectRatioRange : MonoBehaviour {

		public float min = 5.0f/4;
		public float max = 1.777f;
		
		private AspectRatioFitter fitter;
		
		int cachedWidth;
		int cachedHeight;
		
		public UIAspectRatioRange () {
		}

        public void Awake() {

            fitter = GetComponent<AspectRatioFitter>();
            if (fitter == null) {
                enabled = false;
            }

        }
		
		public void Update () {
		
			if(cachedWidth != Screen.width || cachedHeight != Screen.height) {
				cachedWidth = Screen.width;
				cachedHeight = Screen.height;
				
				// For example, a 2560x1080 screen gives 2.37, which is clamped to 1.777.
				fitter.aspectRatio = Mathf.Clamp(((float)cachedWidth/cachedHeight), min, max);
			}
		}
	}
}
