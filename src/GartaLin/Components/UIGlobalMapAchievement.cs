/*
 * An achievement icon on the global map. At Start it is fully opaque if the current profile has
 * unlocked achievementId and half transparent if not. A pointer press shows a hint at the icon,
 * using the translated header key as the title and the achievement id, translated, as the
 * description.
 */
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using GartaLin.Classes;
using GartaLin.Services;

namespace GartaLin.Components {
    public class UIGlobalMapAchievement : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler {
        public string achievementId = "achievement_spell_0";

        public UIGlobalMapAchievement() {
        }

        public void Start() {
            // An id left empty in the inspector falls back to the GameObject's name, so icons can
            // be keyed by name.
            if (string.IsNullOrEmpty(achievementId)) {
                achievementId = name;
            }
            
            UserProfile profile = UserProfileManager.GetInstance().GetCurrentProfile();

            GetComponent<Image>().color = profile.IsAchievementUnlocked(achievementId) ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 0.5f);
        }

        public string GetHeader() {
            return "ui.map.achievement";
        }

        public string GetDescription() {
            return achievementId;
        }

        public void OnPointerEnter(PointerEventData eventData) {
        }

        public void OnPointerExit(PointerEventData eventData) {
        }

        public void OnPointerDown(PointerEventData eventData) {
            UIMapHint.instance.ShowHint(GetComponent<RectTransform>().position, TR._(GetHeader()), TR._(GetDescription()));
        }

        public void OnPointerUp(PointerEventData eventData) {
        }
    }
}
