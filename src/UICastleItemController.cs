/*
 * A castle shop item placed over its target sprites. At Start it gathers their SpriteRenderers; if
 * CastleController reports the item unlocked, it makes them opaque and deactivates itself.
 * Otherwise it hides them, adds a SpriteFader to each, and enables its button only while the star
 * rest covers the price. Hovering previews the sprites at half alpha with a name hint, and
 * clicking asks for confirmation, then buys through CastleController.
 */
using uFrame.Kernel;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using UniRx;

using GartaLin.Components;

/// <summary>
/// Carries the remaining star count; each locked item rechecks its button when it arrives.
/// </summary>
public class UpdateStarRestEvent {
    public int rest = 0;

    public UpdateStarRestEvent() { }
}

public class UICastleItemController : uFrameComponent, IPointerEnterHandler, IPointerExitHandler {
	public GameObject[] targetObjects;
	public int price = 0;

    public Text text;
    public Button button;

    private SpriteRenderer[] renderers;

    /// <summary>
    /// Limits how often Update realigns the item to its target.
    /// </summary>
    private GartaLin.Timer timer = new GartaLin.Timer(1.0f);

    private bool isUnlocked;

    public void OnPointerEnter(PointerEventData eventData) {
		if (!isUnlocked) {
			SetAlpha(0.5f, true);

			GartaLin.Services.UIMapHint.instance.ShowHint(transform.position + Vector3.up * 0.15f, TR._("castle." + name.ToLower()), string.Empty);
		}
    }

    public void OnPointerExit(PointerEventData eventData) {
		if (!isUnlocked) {
			SetAlpha(0.0f, true);
			
			GartaLin.Services.UIMapHint.instance.HideHint();
		}
    }
    
	protected override System.Collections.IEnumerator Start() {
		// collect target renderers 
		var list = new System.Collections.Generic.List<SpriteRenderer> ();
		for(int i = 0; i < targetObjects.Length; i++) {
			list.AddRange(targetObjects[i].GetComponentsInChildren<SpriteRenderer>());
		}
		renderers = list.ToArray();
		
		isUnlocked = GartaLin.Components.CastleController.instance.IsUnlocked(name);
		if(isUnlocked) {
			SetAlpha(1.0f, false);

			gameObject.SetActive(false);		
		} else {
			for(int i = 0; i < renderers.Length; i++) {
				// SpriteFader receives the "Fade" messages from SetAlpha's transition path;
				// unlocked items skip this and set colors directly.
				renderers[i].gameObject.AddComponent<SpriteFader>();
			}
			
			SetAlpha(0.0f, false);

			OnEvent<UpdateStarRestEvent>().Subscribe(x => {
				UpdateInteractable(x.rest);
			});

			UpdateInteractable(GartaLin.Components.CastleController.instance.Rest);

			button.onClick.AddListener(OnButtonClick);
		}
		
		text.text = price.ToString();

		Align();

		return base.Start();
	}

    public override void KernelLoaded() {
        base.KernelLoaded();

		Align();
    }
    
    void Update() {
        if (timer.Tick()) {
                Align();
        }
    }

    void Align() {

        // Anchors to the first child of the first target when there is one, else to the target
        // itself, the same rule GetPivot uses.
        Vector2 screenPos = Camera.main.WorldToScreenPoint(targetObjects[0].transform.position);
		if(targetObjects[0].transform.childCount > 0) 
			screenPos = Camera.main.WorldToScreenPoint(targetObjects[0].transform.GetChild(0).position);
        
        Vector3 localPos = Vector3.zero;
        // Maps the target's screen point onto the parent rect as seen by the object named "UI
        // Camera", which must exist.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.parent.GetComponent<RectTransform>(), screenPos, GameObject.Find("UI Camera").GetComponent<Camera>(), out localPos);
        
        GetComponent<RectTransform>().position = localPos;

    }

    void UpdateInteractable(int rest) {
        // With price 30, a rest of 25 disables the button and a rest of 30 enables it.
        button.interactable = rest >= price;
    }
    
    void OnButtonClick() {
		GartaLin.Components.UIPromptWindow.instance.ShowPromptInShop("" + TR._("castle." + name.ToLower()), "" + price, () => {
			// The item hides only if TryBuy succeeds; cancelling does nothing.
			if(GartaLin.Components.CastleController.instance.TryBuy(name, price)) {
                SetAlpha(1.0f, true);
                GartaLin.Components.CastleController.instance.ShowFX(GetPivot());
                gameObject.SetActive(false);
            }
        }, () => {
        });
    }

	Vector3 GetPivot() {
		Vector3 pivotPos = targetObjects[0].transform.position;
		if(targetObjects[0].transform.childCount > 0) 
			pivotPos = targetObjects[0].transform.GetChild(0).position;

		return pivotPos;
	}

    void SetAlpha(float alpha, bool transition = false) {
		for(int i = 0; i < renderers.Length; i++) {
			bool inv = false;
			// Names starting with "_" take the inverted alpha: alpha 0 makes them opaque, so they
			// show while the item is hidden.
			if(renderers[i].name.StartsWith("_")) {
				inv = true;
			}

			if(transition)
				renderers[i].gameObject.SendMessage("Fade", inv ? 1.0f - alpha : alpha);
			else 
				renderers[i].color = new Color(1,1,1, inv ? 1.0f - alpha : alpha);
		}
    }
}
