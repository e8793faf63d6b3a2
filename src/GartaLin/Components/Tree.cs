/*
 * A map entity that disables itself in Awake after base setup; its Update, while playing, drives
 * the material's _Skew value with a sine of real time scaled by skewAmount.
 */
using UnityEngine;

namespace GartaLin.Components {
	[ExecuteInEditMode]
	public class Tree : MapEntity {
		[HideInInspector]
		public int _instanceId;
		
		public float scaleAmount = 1;
		public float skewAmount = 2;
		
		SpriteRenderer renderer;
		Material material;
		
		public float rndScaleAmount;
		public float rndColorAmount;	
		
		public bool isRndFlip;
		
		public Tree () {
		}
		
		override public void Awake() {
			base.Awake();
			enabled = false;
		}
		
		override public void Update () {
			if(Application.isPlaying) {
	            material.SetFloat("_Skew", Mathf.Sin(Time.realtimeSinceStartup) * skewAmount);			
	        }

		}
	}
}
