/*
 * Shows a sale countdown button, first starting the sale clock if it has not started. The button
 * stays visible only while a sale runs and full_version is 0, which is also the default when the
 * key is missing.
 */
using GartaLin.Services;
using UnityEngine;
using UnityEngine.UI;

namespace GartaLin.Components
{
    public class SaleButton : MonoBehaviour
    {
        public Text Text;

        public void Awake()
        {
            SaleService.Instance.TryStart();
            gameObject.SetActive(SaleService.Instance.IsInSale() && PlayerPrefs.GetInt("full_version", 0) == 0);
            UpdateText();
        }

        private int _latestRestTime;
        private void UpdateText()
        {
            var sec = SaleService.Instance.GetSaleRestSeconds();
            if (_latestRestTime != sec)
            {
                _latestRestTime = sec;
                Text.text = SaleService.FormatSecondsToHMS(_latestRestTime);
            }
        }

        public void Update()
        {
            // Update stops running once the object is inactive, so after the sale ends the button
            // stays hidden until something activates it again.
            if (!SaleService.Instance.IsInSale())
            {
                gameObject.SetActive(false);
            }
            UpdateText();
        }
    }
}
