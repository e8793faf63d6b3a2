/*
 * Turns a UI image into one that can flash by animating the "_Flash" float on its own copy of the
 * material. Flash starts a coroutine, and IsFlashing reports whether it is still running.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GartaLin.Components
{
	public class UIImageFlash : Image
	{
		private bool isFlashing;

		protected override void Awake()
		{
			base.Awake();
			if (Application.isPlaying)
			{
				// Each instance gets its own material in play mode, so animating _Flash does not
				// flash every image that shares the asset; OnDestroy frees that copy.
				this.material = UnityEngine.Object.Instantiate<Material>(this.material);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (Application.isPlaying)
			{
				// The copy made in Awake belongs to this image alone.
				UnityEngine.Object.Destroy(this.material);
			}
		}

		public void Flash()
		{
			base.StartCoroutine(this._Flash());
		}

		public bool IsFlashing()
		{
			return this.isFlashing;
		}

		/// <summary>
		/// At 2 units per second, the value rises from 0 to 0.5 in about 0.25 s, jumps to 1, then
		/// falls to 0 in about 0.5 s, ending at exactly 0.
		/// </summary>
		public IEnumerator _Flash()
		{
			this.isFlashing = true;
			float flash = 0f;
			while (flash < 0.5f)
			{
				flash += Time.deltaTime * 2f;
				this.material.SetFloat("_Flash", flash);
				yield return null;
			}
			flash = 1f;
			this.material.SetFloat("_Flash", flash);
			while (flash > 0f)
			{
				flash -= Time.deltaTime * 2f;
				this.material.SetFloat("_Flash", flash);
				yield return null;
			}
			this.material.SetFloat("_Flash", 0f);
			this.isFlashing = false;
		}
	}
}
