/*
 * Keeps a one-day sale window in PlayerPrefs. The first TryStart stores the start as seconds since
 * a fixed UTC reference, and each query derives the remaining time from it. IsInSale also consults
 * PurchaseService, so no sale is reported when the discount is not a real one.
 */
using System;
using UnityEngine;
using GartaLin.Services;

namespace GartaLin.Components
{
    public class SaleService : MonoBehaviour
    {
        private const string CSaleTimeKey = "sale_start_time";
        private const int CSaleDuration = (60 * 60) * 24; // 1 day

        /// <summary>
        /// Set by the most recent Awake; the object persists across scene loads.
        /// </summary>
        public static SaleService Instance;
        
        public void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void TryStart()
        {
            if (!PlayerPrefs.HasKey(CSaleTimeKey))
            {
                var sec = GetTotalSeconds();
                PlayerPrefs.SetInt(CSaleTimeKey, sec);
            }
        }

        public bool IsInSale()
        {
            if (PurchaseService.instance.IsReady())
            {
                // Checked only once the purchase service is ready; before that, the answer rests
                // on the time alone.
                if (PurchaseService.instance.GetPriceDiscounted() == PurchaseService.instance.GetPrice() ||
                    !PurchaseService.instance.IsDiscountedProductAviable())
                {
                    return false;
                }
            }
            return GetSaleRestSeconds() > 0;
        }

        public int GetSaleRestSeconds()
        {
            // If the start key is missing, cur is 0 and the window ended long ago, so the result
            // is 0. For example, a sale started at S and queried at S+3600 gives 82800.
            var cur = PlayerPrefs.GetInt(CSaleTimeKey, 0);
            var fin = cur + CSaleDuration;

            var p = GetTotalSeconds();

            var rest = fin - p;
            if (rest < 0) rest = 0;
            return rest;
        }

        public static string FormatSecondsToHMS(int seconds)
        {
            // 3725 seconds gives h=1, m=2, s=5 and "01:02:05". Hours are not wrapped, so 86400
            // prints "24:00:00".
            long h = seconds / 3600;
            seconds -= (int) (h * 3600);
            long m = seconds / 60;
            seconds -= (int) (m * 60);

            return string.Format("{0:00}:{1:00}:{2:00}", h, m, seconds);
        }

        private int GetTotalSeconds()
        {
            var seconds = (int)(DateTime.UtcNow - new DateTime(2019, 01, 01, 01, 01, 01, 01)).TotalSeconds;
            // A device clock set before the reference moment yields 0 instead of a negative count.
            if (seconds < 0) seconds = 0;
            return seconds;
        }
    }
}
