/*
 * Pulses an Image's alpha between 0 and 1 with a sine of real time; offset shifts the phase, and
 * speed sets the rate in radians per second.
 */
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.UI;

public class UIFadeBlink : MonoBehaviour {
    private Image target;
    public float offset = 1.0f;
    public float speed = 1.0f;

    public UIFadeBlink() { }

    private void Awake() {
        target = GetComponent<Image>();
    }

    private void Update() {
        Color color = target.color;
        color.a = Mathf.Sin((Time.realtimeSinceStartup + offset) * speed) / 2.0f + 0.5f;
        target.color = color;
    }
}
