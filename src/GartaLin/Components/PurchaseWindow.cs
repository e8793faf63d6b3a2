/*
 * Drives the unlock purchase screen. It shows a sale or a regular layout depending on SaleService,
 * fills localized price labels, forwards button clicks to PurchaseService and reacts to its
 * success and failure events. The buy buttons stay disabled while a purchase is pending. A
 * successful purchase, or a service that is not ready at Start, shows a dialog and then loads the
 * map scene once the message window closes. The close buttons leave either to a stored scene or to
 * the map.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GartaLin.Services;
using Facebook.Unity;
using System.Collections.Generic;

namespace GartaLin.Components
{
    public class PurchaseWindow : MonoBehaviour
    {
        public Text NormalPrice;
        public Text BuyNormal;
        public Text BuyDiscounted;
        public Button PurchaseButton;
        public Button PurchaseButtonDiscounted;
        public Button[] CloseButtons;
        public GameObject SaleScreen;
        public GameObject RegularScreen;

        private void Awake()
        {
            // Handlers are attached to the shared service instance and are removed in OnDestroy,
            // so the service keeps no references to a destroyed window.
            PurchaseService.instance.onPurchaseFailure += OnPurchaseFailure;
            PurchaseService.instance.onPurchaseOk += OnPurchaseOk;

            PurchaseButton.onClick.AddListener(PurchaseNormal);
            PurchaseButtonDiscounted.onClick.AddListener(PurchaseDiscounted);

            // Each label's localized format string receives the price and the currency character
            // as arguments 0 and 1.
            NormalPrice.text = string.Format(TR._("ui.purchase.normal_price"), PurchaseService.instance.GetPrice(), PurchaseService.instance.GetCurrencyCharacter());
            BuyNormal.text = string.Format(TR._("ui.purchase.buy_normal"), PurchaseService.instance.GetPrice(), PurchaseService.instance.GetCurrencyCharacter());
            BuyDiscounted.text = string.Format(TR._("ui.purchase.buy_discounted"), PurchaseService.instance.GetPriceDiscounted(), PurchaseService.instance.GetCurrencyCharacter());

            foreach (var button in CloseButtons)
            {
                button.onClick.AddListener(Close);
            }

            // The layout and the analytics event are chosen once here; after that, Update can only
            // switch from the sale layout to the regular one.
            if (SaleService.Instance.IsInSale())
            {
                RegularScreen.gameObject.SetActive(false);
                SaleScreen.gameObject.SetActive(true);

                com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("YOUR_SALE_EVENT_TOKEN"));
                FB.LogAppEvent("StoreOpenedSale");
            }
            else
            {
                RegularScreen.gameObject.SetActive(true);
                SaleScreen.gameObject.SetActive(false);

                com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("YOUR_NORMAL_EVENT_TOKEN"));
                FB.LogAppEvent("StoreOpenedNormal");
            }

            UpdateCountdown();
        }

        private int _latestRestTime;

        /// <summary>
        /// The label is rewritten only when the whole-second value changes. Because _latestRestTime
        /// starts at 0, a remaining time of 0 on the first call leaves the text as authored.
        /// </summary>
        private void UpdateCountdown()
        {
            var sec = SaleService.Instance.GetSaleRestSeconds();
            if (_latestRestTime != sec)
            {
                _latestRestTime = sec;
                Countdown.text = SaleService.FormatSecondsToHMS(_latestRestTime);
            }
        }

        public Text Countdown;

        public void Update()
        {
            // If the sale expires while the window is open, this swaps to the regular layout once;
            // the activeSelf check keeps it from repeating.
            if (!SaleService.Instance.IsInSale())
            {
                if (SaleScreen.gameObject.activeSelf)
                {
                    SaleScreen.gameObject.SetActive(false);
                    RegularScreen.gameObject.SetActive(true);
                }
            }

            UpdateCountdown();
        }

        private void PurchaseDiscounted()
        {
            PurchaseService.instance.BuyUnlockDiscounted();
            // Both buttons stay disabled until OnPurchaseFailure re-enables them, which blocks a
            // second request while one is pending.
            ToggleBuyButtons(false);
        }

        private void PurchaseNormal()
        {
            PurchaseService.instance.BuyUnlock();
            ToggleBuyButtons(false);
        }

        void ToggleBuyButtons(bool flag)
        {
            PurchaseButton.interactable = flag;
            PurchaseButtonDiscounted.interactable = flag;
        }

        private void Start()
        {
            if (!PurchaseService.instance.IsReady())
            {
                UIMessageWindow.instance.ShowDialog(TR._("ui.purchase.notinitialized"));
                StartCoroutine(WaitForClose());
            }
        }

        private void OnPurchaseFailure()
        {
            UIMessageWindow.instance.ShowDialog(TR._("ui.purchase.failed"));
            ToggleBuyButtons(true);
        }

        private void OnPurchaseOk()
        {
            UIMessageWindow.instance.ShowDialog(TR._("ui.purchase.success"));
            StartCoroutine(WaitForClose());
        }

        /// <summary>
        /// Polls each frame until the dialog shown just before has been closed, then leaves for the
        /// map.
        /// </summary>
        IEnumerator WaitForClose()
        {
            while (UIMessageWindow.instance.gameObject.activeSelf)
            {
                yield return null;
            }

            PreloaderService.instance.LoadScene("map_ce");
        }

        public void Close()
        {
            // The stored scene name is used only once: it is deleted and saved before loading, so
            // later closes return to the map.
            if (PlayerPrefs.HasKey("level_after_appsell"))
            {
                var nextScene = PlayerPrefs.GetString("level_after_appsell");
                PlayerPrefs.DeleteKey("level_after_appsell");
                PlayerPrefs.Save();
                PreloaderService.instance.LoadScene(nextScene);
            }
            else
            {
                PreloaderService.instance.LoadScene("map_ce");
            }
               
        }

        private void OnDestroy()
        {
            PurchaseService.instance.onPurchaseFailure -= OnPurchaseFailure;
            PurchaseService.instance.onPurchaseOk -= OnPurchaseOk;
        }
    }
}
