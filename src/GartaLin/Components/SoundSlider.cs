/*
 * A UI slider that also raises an inspector-assigned event when the pointer is released, after the
 * base slider has handled the release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GartaLin.Components
{
    public class SoundSlider : Slider
    {
        public UnityEngine.Events.UnityEvent OnPointerUpCallback;

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);

            if (OnPointerUpCallback != null)
            {
                OnPointerUpCallback.Invoke();
            }
        }
    }
}
