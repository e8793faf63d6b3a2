/*
 * Shifts a UI image opposite to the mouse pointer each frame by resizing its RectTransform
 * offsets, easing toward the target instead of jumping to it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GartaLin.Components
{
    public class ParallaxImage : Image
    {
        private float scaleDistance = 20;
        private float speed = 2;


        // Update is called once per frame
        public void Update()
        {
            float mousePositionX = Mathf.Clamp01(Input.mousePosition.x / Screen.width);
            float mousePositionY = Mathf.Clamp01(Input.mousePosition.y / Screen.height);

            // Per axis the rect always grows by scaleDistance in total, split by pointer position.
            // At x fraction 0.25 with scaleDistance 20, the left edge moves out 5 and the right
            // edge moves out 15.
            float leftOffsetX = Mathf.Lerp(-scaleDistance, 0, 1 - mousePositionX);
            float rightOffsetX = Mathf.Lerp(0, -scaleDistance, 1 - mousePositionX);

            float bottomOffsetY = Mathf.Lerp(-scaleDistance, 0, 1 - mousePositionY);
            float topOffsetY = Mathf.Lerp(0, -scaleDistance, 1 - mousePositionY);

            var rectTransform = this.rectTransform;

            // The factor deltaTime*speed is about 0.033 at 60 fps, so each frame closes about 3%
            // of the gap; Vector2.Lerp clamps it to 1 on long frames.
            rectTransform.offsetMin = Vector2.Lerp(rectTransform.offsetMin, new Vector2(leftOffsetX, bottomOffsetY), Time.deltaTime * speed);
            rectTransform.offsetMax = Vector2.Lerp(rectTransform.offsetMax, new Vector2(-rightOffsetX, -topOffsetY), Time.deltaTime * speed);
        }
    }
}
