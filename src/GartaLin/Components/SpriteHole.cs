/*
 * Darkens the screen with a sprite whose material cuts a hole around one or two world points.
 * ShowHoleCmd fades it in around an object or a position, while HideHoleCmd and LevelGameStart
 * fade it out and deactivate it. Hole centres and size are converted to viewport coordinates and
 * written to the material. Update repeats this while radius is positive, so the hole follows
 * camera moves.
 */
using System.Collections;
using GartaLin.Classes;
using UnityEngine;
using UnityEngine.UI;
using uFrame.Kernel;
using GartaLin.Services;


namespace GartaLin.Components
{
    public class HideHoleCmd { }
    /// <summary>
    /// If obj is set, the hole uses its FX position when it has a ResourceMapEntity and its
    /// transform position otherwise; if obj is not set, position is used.
    /// </summary>
    public class ShowHoleCmd
    {
        public GameObject obj;
        public Vector3 position;
    }

    public class SpriteHole : uFrameComponent
	{
        SpriteRenderer renderer;
		Material material;

		public float x1, x2, y1, y2;
		public float radius = 0;
		float originalAlpha;
		
		public void Awake()
		{
            renderer = GetComponent<SpriteRenderer>();
			// Reading renderer.material gives this renderer its own material instance, so the hole
			// parameters don't reach other sprites that share the asset.
			material = renderer.material;
			originalAlpha = renderer.color.a;
			
			OnEvent<LevelGameStart>().Subscribe(x => {
				StartCoroutine(Hide());
			});
			OnEvent<HideHoleCmd>().Subscribe(x => {
				StopAllCoroutines();
				StartCoroutine(Hide());
			});
			OnEvent<ShowHoleCmd>().Subscribe(x => {
				StopAllCoroutines();
				// The object must be active before StartCoroutine can run Show on it.
				gameObject.SetActive(true);

				Vector3 position = Vector3.zero;
                if (x.obj != null)
                {
                    position = (x.obj.GetComponent<ResourceMapEntity>() != null)
                        ? x.obj.GetComponent<ResourceMapEntity>().GetFXPosition()
                        : x.obj.transform.position;
                }
                else
                {
                    position = x.position;
                }
				
				ShowHole(position.x, position.y, 3);
				StartCoroutine(Show());
			});
		}

		public override void KernelLoaded()
		{
			base.KernelLoaded();

			var startTile = GameObject.FindGameObjectsWithTag("StartHighlight");
			// One tagged tile gives a single hole. With two or more tiles, the hole joins only the
			// first two.
			if(startTile.Length == 1)
			{
				Vector3 startPoint = (startTile[0].GetComponent<ResourceMapEntity>() != null)
					? startTile[0].GetComponent<ResourceMapEntity>().GetFXPosition()
					: startTile[0].transform.position;
				ShowHole(startPoint.x, startPoint.y, 3);
			}
			else if(startTile.Length > 1)
			{
				Vector3 startPoint1 = (startTile[0].GetComponent<ResourceMapEntity>() != null)
					? startTile[0].GetComponent<ResourceMapEntity>().GetFXPosition()
					: startTile[0].transform.position;
				Vector3 startPoint2 = (startTile[1].GetComponent<ResourceMapEntity>() != null)
					? startTile[1].GetComponent<ResourceMapEntity>().GetFXPosition()
					: startTile[1].transform.position;
				ShowHole(startPoint1.x, startPoint1.y, startPoint2.x, startPoint2.y, 3);
			}
		}

		public void Update()
		{
			if(radius>0)
			{
				ShowHole(x1, y1, x2, y2, radius);
			}
		}
		
		public void ShowHole(float x, float y, float radius)
		{
			this.x1 = x;
			this.x2 = x;
			this.y1 = y;
			this.y2 = y;
			this.radius = radius;
			var p1 = Camera.main.WorldToViewportPoint(new Vector3(x, y, 0));
			// The size is the viewport distance covered by radius world units, so the hole keeps
			// its world size as the camera zooms; Abs drops the sign of the subtraction.
			var p2 = Camera.main.WorldToViewportPoint(new Vector3(0, 0, 0)) - Camera.main.WorldToViewportPoint(new Vector3(radius, radius, 0));
			
			material.SetFloat("_PosX1", p1.x);
			material.SetFloat("_PosY1", p1.y);
			material.SetFloat("_PosX2", p1.x);
			material.SetFloat("_PosY2", p1.y);
			material.SetFloat("_Width", Mathf.Abs(p2.x));
			material.SetFloat("_Height", Mathf.Abs(p2.y));
		}

		public void ShowHole(float x1, float y1, float x2, float y2, float radius)
		{
			this.x1 = x1;
			this.x2 = x2;
			this.y1 = y1;
			this.y2 = y2;
			this.radius = radius;
			var p1 = Camera.main.WorldToViewportPoint(new Vector3(x1, y1, 0));
			var p2 = Camera.main.WorldToViewportPoint(new Vector3(x2, y2, 0));
			var p3 = Camera.main.WorldToViewportPoint(new Vector3(0, 0, 0)) - Camera.main.WorldToViewportPoint(new Vector3(radius, radius, 0));
			
			material.SetFloat("_PosX1", p1.x);
			material.SetFloat("_PosY1", p1.y);
			material.SetFloat("_PosX2", p2.x);
			material.SetFloat("_PosY2", p2.y);
			material.SetFloat("_Width", Mathf.Abs(p3.x));
			material.SetFloat("_Height", Mathf.Abs(p3.y));
		}

		public IEnumerator Show()
		{
			Debug.Log("Show hole!");

			gameObject.SetActive(true);

			float t = 0;
			while(t<1f)
			{
				// t grows by twice the unscaled frame time, so the fade lasts about half a second
				// and still runs while Time.timeScale is 0.
				renderer.color = new Color(0, 0, 0, Mathf.Lerp(0, originalAlpha, t));
				t+=Time.unscaledDeltaTime*2;
				yield return null;
			}
		}

		public IEnumerator Hide()
		{
            float t = 0;
            while (t < 1f)
            {
                renderer.color = new Color(0, 0, 0, Mathf.Lerp(originalAlpha, 0, t));
                t += Time.unscaledDeltaTime * 2;
                yield return null;
            }
            // Clearing radius stops Update from reapplying the hole while it is hidden.
            radius = 0;
			gameObject.SetActive(false);
		}
	}
}
