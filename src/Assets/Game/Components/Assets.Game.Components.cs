/*
 * Drives one button on the level map: Awake reads the current profile to decide whether the node
 * is reachable, what it shows and its star state. Setting State or Selected re-tints and swaps the
 * images through UpdateState. Start relies on the availability that Awake computes and may open
 * the rating or more-games window at fixed levels. Clicks select the node in the map window, and a
 * quick second click starts the level. Hovering shows a hint built from GetHeader and
 * GetDescription.
 */
using System;
using GartaLin.Classes;
using GartaLin.Components;
using GartaLin.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Game.Components
{
	public class UILevelMapAdvancedButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		/// <summary>
		/// Set in Awake; gates clicks and the prompts in Start.
		/// </summary>
		private bool isAvalible;

		public GameObject fxIcon;

		public string puzzleName;

		public bool isBonus;

		public bool isPuzzle;

		public bool isComics;

		public int puzzleRequired;

		public Image puzzlePiece;

		public Image puzzleFull;

		public Image puzzleEmpty;

		private bool _isSelected;

		/// <summary>
		/// Starts LOCKED, so a button whose Awake has not run yet shows as locked.
		/// </summary>
		private UILevelMapAdvancedButton.eLevelState _state = UILevelMapAdvancedButton.eLevelState.LOCKED;

		/// <summary>
		/// Regular levels overwrite this from the object name in Awake; puzzle and comics nodes
		/// keep the inspector value, which defaults to -1 and so counts as available.
		/// </summary>
		public int levelNum = -1;

		/// <summary>
		/// Indexed by eLevelState value, so the array order must follow the enum: NORMAL_0 at 0
		/// through UNLOCKED at 6.
		/// </summary>
		public Image[] images;

		private float lastClickTime;

		public bool Selected
		{
			get
			{
				return this._isSelected;
			}
			set
			{
				this._isSelected = value;
				this.UpdateState();
			}
		}

		public UILevelMapAdvancedButton.eLevelState State
		{
			get
			{
				return this._state;
			}
			set
			{
				this._state = value;
				this.UpdateState();
			}
		}

		/// <summary>
		/// Full colour only when the node is both selected and not locked; otherwise it is dimmed
		/// to 0.7 grey, or to a lighter 0.85 for comics nodes.
		/// </summary>
		public void UpdateState()
		{
			bool isHighlighted = this.Selected && this.State != UILevelMapAdvancedButton.eLevelState.LOCKED;
			for (int i = 0; i < this.images.Length; i++)
			{
				Image image = this.images[i];
				if (this.isComics)
				{
					image.color = ((!isHighlighted) ? new Color(0.85f, 0.85f, 0.85f, 1f) : Color.white);
				}
				else
				{
					image.color = ((!isHighlighted) ? new Color(0.7f, 0.7f, 0.7f, 1f) : Color.white);
				}
				// The puzzle images copy the tint of the last image visited, so they are not
				// updated if images is empty.
				this.puzzleEmpty.color = image.color;
				this.puzzleFull.color = image.color;
			}
			// Exactly one image stays visible: the one whose index equals the State value. For
			// example, NORMAL_2 (2) shows images[2].
			for (int j = 0; j < this.images.Length; j++)
			{
				if (this.State == (UILevelMapAdvancedButton.eLevelState)j)
				{
					this.images[j].gameObject.SetActive(true);
				}
				else
				{
					this.images[j].gameObject.SetActive(false);
				}
			}
		}

		public void Start()
		{
			// The rating prompt is skipped for good once rate_ok is stored, and each listed level
			// offers it only once through its own show_rate_N key.
			if (this.isAvalible && !PlayerPrefs.HasKey("rate_ok"))
			{
				if (this.levelNum == 7 || this.levelNum == 17 || this.levelNum == 27 || this.levelNum == 37 || this.levelNum == 51)
				{
					if (!PlayerPrefs.HasKey("show_rate_" + this.levelNum))
					{
						// Map effects are paused while the rate window is open, and each of the
						// two callbacks turns them back on.
						UnityEngine.Object.FindObjectOfType<UIGlobalMapWindow>().DisableFx();
						PlayerPrefs.SetInt("show_rate_" + this.levelNum, 1);
						PlayerPrefs.Save();
						UIRateWindow.instance.ShowRate(delegate
						{
							// Only the accepting callback stores rate_ok and opens the store page;
							// declining leaves the prompt free to appear at the next listed level.
							PlayerPrefs.SetInt("rate_ok", 1);
							PlayerPrefs.Save();
							Application.OpenURL("market://details?id=com.example.game");
							UnityEngine.Object.FindObjectOfType<UIGlobalMapWindow>().EnableFx();
						}, delegate
						{
							UnityEngine.Object.FindObjectOfType<UIGlobalMapWindow>().EnableFx();
						});
					}
				}
				// The more-games window opens at these levels once each, like the rating prompt.
				if ((this.levelNum == 12 || this.levelNum == 22 || this.levelNum == 32) && !PlayerPrefs.HasKey("show_more_games_" + this.levelNum))
				{
					PlayerPrefs.SetInt("show_more_games_" + this.levelNum, 1);
					UIMoreGamesWindow.instance.Show();
				}
			}
		}

		public void Awake()
		{
			this.fxIcon = GameObject.Find("fx-icon-loop");
			if (!this.isPuzzle && !this.isComics)
			{
				// Expects names like "level12", which gives 12; any other name makes int.Parse
				// throw.
				this.levelNum = int.Parse(base.name.Replace("level", string.Empty));
			}
			UserProfile currentProfile = UserProfileManager.GetInstance().GetCurrentProfile(true);
			int bestStars = currentProfile.GetStorageObject<int>(currentProfile.MODE_PREFIX(ScoreService.GetKeyBestStarsRecord(this.levelNum)));
			// Reachable if the profile holds the unlock flag for this mode, or it is level 0, the
			// debug open-map flag is on, or levelNum is negative.
			this.isAvalible = (currentProfile.GetStorageObject<bool>(currentProfile.MODE_PREFIX(UILevelMapAdvancedButton.GetLevelKey(this.levelNum))) || this.levelNum == 0 || DebugService.openmap || this.levelNum < 0);
			if (this.isBonus)
			{
				this.puzzlePiece.enabled = false;
				// For bonus nodes, the unlock flag is replaced entirely by completion of the
				// required puzzle.
				this.isAvalible = (DebugService.openmap || currentProfile.IsPuzzleCompleted(this.puzzleRequired));
				base.transform.Find("levelnum").GetComponentInChildren<Text>().text = string.Empty;
			}
			else if (this.isPuzzle)
			{
				this.puzzlePiece.enabled = false;
				base.transform.Find("levelnum").GetComponentInChildren<Text>().text = string.Empty;
				if (currentProfile.IsPuzzleCompleted(this.puzzleRequired))
				{
					this.puzzleFull.gameObject.SetActive(true);
				}
				else
				{
					this.puzzleEmpty.gameObject.SetActive(true);
				}
			}
			else if (this.isComics)
			{
				this.puzzlePiece.enabled = false;
				base.transform.Find("levelnum").GetComponentInChildren<Text>().text = string.Empty;
				// A comics node is hidden unless the profile storage has a "<name>_open" key.
				if (!currentProfile.storage.ContainsKey(base.name + "_open"))
				{
					base.gameObject.SetActive(false);
				}
			}
			else
			{
				// The piece icon shows while this level's puzzle part is still uncollected.
				this.puzzlePiece.enabled = !currentProfile.IsPuzzleCollected(PuzzlePartEntity.GetPartId(this.levelNum));
				base.transform.Find("levelnum").GetComponentInChildren<Text>().text = UILevelMapAdvancedButton.GetTextLevelNum(this.levelNum);
			}
			// Maps availability and best stars to a state. Unavailable gives LOCKED, or BONUS for
			// bonus nodes; 0 stars gives UNLOCKED, 1 and 2 give NORMAL_1 and NORMAL_2, and 3 or
			// more give NORMAL_3.
			if (!this.isAvalible)
			{
				this.puzzlePiece.enabled = false;
				this.State = UILevelMapAdvancedButton.eLevelState.LOCKED;
				if (this.isBonus)
				{
					this.State = UILevelMapAdvancedButton.eLevelState.BONUS;
				}
			}
			else if (bestStars == 0)
			{
				this.State = UILevelMapAdvancedButton.eLevelState.UNLOCKED;
			}
			else if (bestStars == 1)
			{
				this.State = UILevelMapAdvancedButton.eLevelState.NORMAL_1;
			}
			else if (bestStars == 2)
			{
				this.State = UILevelMapAdvancedButton.eLevelState.NORMAL_2;
			}
			else
			{
				this.State = UILevelMapAdvancedButton.eLevelState.NORMAL_3;
			}
			base.GetComponent<Button>().onClick.AddListener(delegate
			{
				if (this.isAvalible)
				{
					UnityEngine.Object.FindObjectOfType<UIGlobalMapWindow>().Select(this);
					// Two clicks less than 0.5 s apart in real time start the level. Clicks at
					// 10.0 s and 10.3 s differ by 0.3, so Play is called.
					if (Time.realtimeSinceStartup - this.lastClickTime < 0.5f)
					{
						UnityEngine.Object.FindObjectOfType<UIGlobalMapWindow>().Play();
					}
					this.lastClickTime = Time.realtimeSinceStartup;
				}
			});
		}

		/// <summary>
		/// Builds the number shown to players. Indices above 40 are shifted down by 4 more: 39
		/// shows "40", 40 shows "41" and 45 shows "42".
		/// </summary>
		public static string GetTextLevelNum(int levelNum)
		{
			if (levelNum > 40)
			{
				return (levelNum + 1 - 4).ToString();
			}
			return (levelNum + 1).ToString();
		}

		public void Update()
		{
			if (this.Selected)
			{
				// Each frame, the shared fx icon follows whichever button is selected.
				this.fxIcon.transform.position = base.GetComponent<RectTransform>().position;
			}
		}

		/// <summary>
		/// Callers wrap the key with MODE_PREFIX, so each game mode has its own unlock flag. Level
		/// 5 gives "level_5_avalible".
		/// </summary>
		public static string GetLevelKey(int levelNum)
		{
			return string.Format("level_{0}_avalible", levelNum);
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			UIMapHint.instance.ShowHint(base.GetComponent<RectTransform>().position, TR._(this.GetHeader()), TR._(this.GetDescription()));
		}

		/// <summary>
		/// Returns a translation key; OnPointerEnter passes it through TR._. Bonus nodes are not
		/// puzzles, so they use the level_N.header key.
		/// </summary>
		public string GetHeader()
		{
			if (this.isComics)
			{
				return "ui.map.comics";
			}
			if (!this.isPuzzle)
			{
				return string.Format("level_{0}.header", this.levelNum);
			}
			return this.puzzleName;
		}

		public string GetDescription()
		{
			if (this.isPuzzle)
			{
				return string.Empty;
			}
			if (this.isComics)
			{
				return base.name + "_name";
			}
			UserProfile currentProfile = UserProfileManager.GetInstance().GetCurrentProfile(true);
			int bestStars = currentProfile.GetStorageObject<int>(currentProfile.MODE_PREFIX(ScoreService.GetKeyBestStarsRecord(this.levelNum)));
			// BONUS is the state that locked bonus nodes get, so it is handled with LOCKED.
			if (this.State == UILevelMapAdvancedButton.eLevelState.LOCKED || this.State == UILevelMapAdvancedButton.eLevelState.BONUS)
			{
				if (this.State == UILevelMapAdvancedButton.eLevelState.BONUS)
				{
					return "map.level.lockedbonus";
				}
				return "map.level.locked";
			}
			else
			{
				if (!currentProfile.IsLevelPassed(this.levelNum))
				{
					return "map.level.notcompleted";
				}
				if (bestStars > 0)
				{
					return "map.level.completed";
				}
				// Passed levels with no best-star record get their own text.
				return "map.level.easycompleted";
			}
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			UIMapHint.instance.HideHint();
		}

		/// <summary>
		/// The values double as indices into images, so reordering them changes which image shows.
		/// </summary>
		public enum eLevelState
		{
			NORMAL_0,
			NORMAL_1,
			NORMAL_2,
			NORMAL_3,
			BONUS,
			LOCKED,
			UNLOCKED
		}
	}
}
