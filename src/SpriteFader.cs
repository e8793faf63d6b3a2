/*
 * Fades a sprite's alpha from its current value to a target over half a second with iTween, first
 * stopping any tween already running on the object.
 */
using UnityEngine;

public class SpriteFader : MonoBehaviour
{
	SpriteRenderer spriteRenderer;

	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void Fade(float alpha)
	{
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", spriteRenderer.color.a, "to", alpha, "time", 0.5f, "onupdate", "OnColorUpdate"));
	}

	void OnColorUpdate(float value)
	{
		// Each update resets RGB to white, so any tint is replaced.
		spriteRenderer.color = new Color(1, 1, 1, value);
	}
}
