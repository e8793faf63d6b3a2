/*
 * Runs the level-select map. Awake numbers and orders the level buttons. Start restores the saved
 * selection from the profile and may move it one level forward, then scrolls to it and shows the
 * summed score. Play saves the selection and loads its scene, going to a comics or purchase scene
 * first where profile or PlayerPrefs flags call for it. Update scrolls the map from the roll
 * buttons and from the mouse near the screen's side edges, fading the edge arrows in and out.
 */
using System.Collections;
using System.Linq;
using Assets.Game.Components;
using GartaLin.Classes;
using GartaLin.Services;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

namespace GartaLin.Components {
	public class UIGlobalMapWindow : MonoBehaviour {
		public float scrollSpeed = 20;
		/// <summary>
		/// Width, in viewport units, of each side band where hovering scrolls the map.
		/// </summary>
		public const float border_c = 0.1f;
		
		public ScrollRect scrollRect;
		public Image arrowLeft;
		public Image arrowRight;
		public UnityEngine.UI.Text scoreText;
		GameObject fxIcon;
		
		float oldLeftValue;
		float oldRightValue;
		
		public UIRollButton rollLeftButton;
        public UIRollButton rollRightButton;
		
		/// <summary>
		/// Sorted by levelNum; the stored "latest_map_button" value is an index into this array.
		/// </summary>
		UILevelMapAdvancedButton[] buttons;
		
		public void Awake() {
			fxIcon = GameObject.Find("fx-icon-loop");
			
			if(PurchaseService.instance) PurchaseService.instance.onPurchaseOk += OnPurchaseOk;

			// Buttons that are neither puzzles nor comics must be named "level<N>": "level12" gets
			// levelNum 12, and any other name makes int.Parse throw.
			GetComponentsInChildren<UILevelMapAdvancedButton>().ToList().ForEach(x=>{
				if(!(x.isPuzzle || x.isComics)){
					x.levelNum = int.Parse(x.name.Replace("level", string.Empty));
				}
			});

			// Collected again after numbering so the sort sees the parsed values; negative
			// levelNum values sort last through int.MaxValue.
			buttons = GetComponentsInChildren<UILevelMapAdvancedButton>()
				.OrderBy(x => x.levelNum >= 0 ? x.levelNum : int.MaxValue).ToArray();
		}

		/// <summary>
		/// Returns true only for the five level numbers listed.
		/// </summary>
		public static bool IsBonusLevel(int level) {
			return level == 40 || level == 41 || level == 42 || level == 43 || level == 54;
		}
		
		/// <summary>
		/// Every button is cleared first, so only the given button stays selected.
		/// </summary>
		public void Select(UILevelMapAdvancedButton button) {
			for(int i = 0; i < buttons.Length; i++) {
				buttons[i].Selected = false;	
			}

			button.Selected = true;
		}

        public void EnableFx() {
            fxIcon.gameObject.SetActive(true);   
        }
		
        public void DisableFx() {
            fxIcon.gameObject.SetActive(false);      
        }

        public void MainMenu() {

            if (PreloaderService.instance) {
                PreloaderService.instance.LoadScene("mainmenu");
            }

        }

        /// <summary>
        /// Sums the best-star records for level indices 0 to 99 under the profile's current mode
        /// prefix.
        /// </summary>
        public static int GetStarsCount(UserProfile profile) {
			int count = 0;

			for(int i = 0; i < 100; i++) {
				count += profile.GetStorageObject<int>(profile.MODE_PREFIX(ScoreService.GetKeyBestStarsRecord(i))); 
			}

			return count;
		}
		
		/// <summary>
		/// Returns the button for the level after the one given, for example level 5 finds levelNum
		/// 6; returns null if none matches.
		/// </summary>
		public UILevelMapAdvancedButton GetButtonForLevel(int level) {
			for(int i = 0; i < buttons.Length; i++) {
				if(buttons[i].levelNum == level + 1)  {
					return buttons[i];
				}
			}
			
			return null;
		}

        public void Start() {
			// analytics
			Analytics.CustomEvent("GlobalMapEnter");
			
            UserProfile profile = UserProfileManager.GetInstance().GetCurrentProfile();
			
			// If no button has this index, nothing is selected and no scroll starts.
			int latestButton = profile.GetStorageInt("latest_map_button");
			
            for (int i = 0; i < buttons.Length; i++) {
				if(i == latestButton) {
					// Puzzle and bonus buttons are reselected as they are, and the last button has
					// no next button to advance to.
					if(buttons[i].isPuzzle || buttons[i].isBonus) {
						Select(buttons[i]);
					} else {
						if(i >= buttons.Length - 1) {
							Select(buttons[buttons.Length-1]);
						} else {
							int levelNum = buttons[i].levelNum;
							// After level 39 the search looks for levelNum 44, because
							// GetButtonForLevel adds one to 43.
							if(levelNum == 39) {
								levelNum = 43;
							}
							
							UILevelMapAdvancedButton nextButton = GetButtonForLevel(levelNum);
							
							// The selection advances only to an unlocked next button while the
							// profile's move-forward flag is set; Play clears that flag.
							if(nextButton != null && 
                                nextButton.State != UILevelMapAdvancedButton.eLevelState.LOCKED && 
								profile.GetMoveMapForward()) {
									Select(nextButton);
							} else {
								Select(buttons[i]);
							}
						}
					}
					
                    break;
                }
            }
			
			for(int i = 0; i < buttons.Length; i++) {
				if(buttons[i].Selected) {
					StartCoroutine(Scroll(buttons[i].GetComponent<RectTransform>()));
					break;
				}
			}

			// "N0" adds group separators, so 12345 becomes "12,345" in an English culture;
			// GetScore covers levels 0 to 59.
			scoreText.text = string.Format(TR._("ui.map.score"), GetScore().ToString("N0"));
			
        }
		
		public IEnumerator Scroll(RectTransform transform) {
			// Centering waits one frame, then SendMessage reaches any component on the
			// ScrollRect's object that has a CenterOnItem method.
			yield return null;
			scrollRect.SendMessage("CenterOnItem", transform);
		}

        public int GetScore() {
            int score = 0;
            for (int k = 0; k < 60; k++) {
                score += UserProfileManager.instance.GetCurrentProfile().GetScore(k);
            }

            return score;
        }

        /// <summary>
        /// Saves the selected index and clears the move-forward flag before loading, so the next
        /// visit reselects this button.
        /// </summary>
        public void Play() {

            for (int i = 0; i < buttons.Length; i++) {
                if (buttons[i].Selected) {
					
					UserProfile profile = UserProfileManager.GetInstance().GetCurrentProfile();
					profile.storage["latest_map_button"] = i;
					
                    profile.SetMoveMapForward(false);
					UserProfileManager.GetInstance().Save();
					
                    if (PreloaderService.instance) {
						SoundManager.GetInstance().PlaySound("assign");

						// Levels 0 and 44 play their comics first until the "_open" key exists.
						// Without full_version, levels 3 and 6 send the player to the purchase
						// scene once, saving the level to resume, and level 10 always does. A
						// negative levelNum loads the scene named after the button.
						if (buttons[i].levelNum == 0) {
							if(!profile.storage.ContainsKey("comics1_open")) {
								PreloaderService.instance.LoadScene("comics1");
							} else {
								PreloaderService.instance.LoadScene(string.Format("level{0}", buttons[i].levelNum));
							}
						} else if (buttons[i].levelNum == 44) {
							if(!profile.storage.ContainsKey("comics6_open")) {
								PreloaderService.instance.LoadScene("comics6");
							} else {
								PreloaderService.instance.LoadScene(string.Format("level{0}", buttons[i].levelNum));
							}
						} else if (buttons[i].levelNum > -1) {
								if(PlayerPrefs.GetInt("full_version", 0) == 0 && buttons[i].levelNum == 3) {
									if(PlayerPrefs.GetInt("level3appsell", 0) == 0) {
										PlayerPrefs.SetInt("level3appsell", 1);
										PlayerPrefs.SetString("level_after_appsell", "level3");
										PlayerPrefs.Save();
										
										Purchase();
									} else {
										PreloaderService.instance.LoadScene(string.Format("level{0}", buttons[i].levelNum));
									}
								} else if(PlayerPrefs.GetInt("full_version", 0) == 0 && buttons[i].levelNum == 6) {
									if(PlayerPrefs.GetInt("level6appsell", 0) == 0) {
										PlayerPrefs.SetInt("level6appsell", 1);
										PlayerPrefs.SetString("level_after_appsell", "level6");
										PlayerPrefs.Save();
										
										Purchase();
									} else {
										PreloaderService.instance.LoadScene(string.Format("level{0}", buttons[i].levelNum));
									}
								} else if(buttons[i].levelNum == 10 && PlayerPrefs.GetInt("full_version", 0) == 0) {
										Purchase();
								} else {
									PreloaderService.instance.LoadScene(string.Format("level{0}", buttons[i].levelNum));
								}
						} else {
                        	PreloaderService.instance.LoadScene(buttons[i].name);
						}
                    }

                    break;
                }
            }
        }

        public void Leaderboard() {
            if (PreloaderService.instance) {
                PreloaderService.instance.LoadScene("leaderboards");
            }
        }

        public void Update() {
            if (Application.isEditor && Input.GetKeyDown(KeyCode.A)) {
                for (int i = 0; i < buttons.Length; i++) {
                    if (buttons[i].Selected) {

                        scrollRect.SendMessage("CenterOnItem", buttons[i].GetComponent<RectTransform>());

                    }
                }
            }

			// The roll buttons move the position by scrollSpeed per second, clamped to 0..1, so
			// the default 20 crosses the whole map in 0.05 seconds.
			if(rollLeftButton && rollLeftButton.isPressed) {
				scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(
					scrollRect.horizontalNormalizedPosition - (Time.deltaTime * scrollSpeed));
			}

			if(rollRightButton && rollRightButton.isPressed) {
				scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(
					scrollRect.horizontalNormalizedPosition + (Time.deltaTime * scrollSpeed));
			}
			
			float vy = Camera.main.ScreenToViewportPoint(Input.mousePosition).y;
			float vx = Camera.main.ScreenToViewportPoint(Input.mousePosition).x;
			
			// Strength rises from 0 at the band's inner edge to 1 at the screen edge: vx 0.05
			// gives (0.1 - 0.05) * 10 = 0.5 on the left.
			float l = Mathf.Clamp((border_c - vx), 0, border_c) * 10;
			float r = Mathf.Clamp((vx - (1 - border_c)), 0, border_c) * 10;
			
			// A rising strength eases in at rate 2, while a falling one follows at rate 100, so
			// the arrows fade in slowly and vanish almost at once.
			l = Mathf.Lerp(oldLeftValue, l, Time.deltaTime * (l < oldLeftValue ? 100 : 2));
			r = Mathf.Lerp(oldRightValue, r, Time.deltaTime * (r < oldRightValue ? 100 : 2));
			
			// Edge scrolling is off outside the vertical band from 0.3 to 0.7 and while the left
			// mouse button is held.
			if(vy < 0.3f || vy > 0.7f) {
				l = r = 0;
			}
			
			if(Input.GetMouseButton(0)) {
				l = r = 0;
			}
			
			
			arrowLeft.color = new Color(1, 1, 1, l);
			arrowRight.color = new Color(1, 1, 1, r);

            // Speed scales with strength, which also serves as the arrow alpha, so full strength
            // scrolls as fast as the roll buttons.
            scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(
				scrollRect.horizontalNormalizedPosition + Time.deltaTime * scrollSpeed * r);
			scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(
				scrollRect.horizontalNormalizedPosition - Time.deltaTime * scrollSpeed * l);

			oldLeftValue = l;
			oldRightValue = r;
        }

        public void Castle() {
            if (PreloaderService.instance) {
                PreloaderService.instance.LoadScene("castle");
            }
        }

        public void RestorePurchases() {
            PurchaseService.instance.RestorePurchases();
        }

        public void Purchase() {
            PreloaderService.instance.LoadScene("appsell");
        }

        /// <summary>
        /// Subscribed in Awake and removed in OnDestroy; once full_version is set, it hides each
        /// active FullVersionDeactivator object in the scene.
        /// </summary>
        private void OnPurchaseOk() {
            if (PlayerPrefs.GetInt("full_version", 0) > 0) {
                FullVersionDeactivator[] ds = FindObjectsOfType<FullVersionDeactivator>();
                foreach (FullVersionDeactivator d in ds) {
                    d.gameObject.SetActive(false);
                }
            }
        }

        private void OnDestroy() {
            if (PurchaseService.instance) {
                PurchaseService.instance.onPurchaseOk -= OnPurchaseOk;
            }
        }
        
        /// <summary>
        /// Returns the comics scene after levels 9, 19, 29, 39 and 53 unless the profile already
        /// has that scene's "_open" key. Otherwise it returns the map scene, or "castle" when the
        /// profile needs the castle opened. For example, level 19 with "comics3_open" set gives
        /// "map_ce" or "castle".
        /// </summary>
        public static string GetNextSceneAfterLevel(int levelNum) {
            string nextScene = GetMapScene();
			if(levelNum == 9) {
				nextScene = "comics2";
			} else if(levelNum == 19) {
				nextScene = "comics3";
			} else if(levelNum == 29) {
				nextScene = "comics4";
			} else if(levelNum == 39) {
				nextScene = "comics5";
			} else if(levelNum == 53) {
				nextScene = "comics7";
			}

            if (nextScene != GetMapScene()) {
                UserProfile profile = UserProfileManager.GetInstance().GetCurrentProfile();
                if (profile.storage.ContainsKey(nextScene + "_open")) {
                    nextScene = GetMapScene();
                }
            }

            if (nextScene == GetMapScene()) {
                if (UserProfileManager.GetInstance().GetCurrentProfile().IsNeedOpenCastle()) {
                    nextScene = "castle";
                }
            }

            return nextScene;
        }

        public static string GetMapScene() {
			return "map_ce";
        }
    }
}
