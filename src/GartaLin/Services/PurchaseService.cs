/*
 * Keeps one PurchaseService as the static instance and asks the store for both full-version
 * products as soon as it wakes. The price, currency and discount queries read the store's answer,
 * so they give 0, an empty string or false until it arrives. Buying either product, or a restore
 * that finds either one, ends in Unlock, which saves the flag and raises onPurchaseOk. An unpaid
 * purchase raises onPurchaseFailure instead, and a restore that finds neither product raises
 * nothing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using uFrame.Kernel;

namespace GartaLin.Services
{
    /// <summary>
    /// The full version through the platform store. Only a purchase the store answers as paid, or a
    /// paid one restored, sets PlayerPrefs "full_version" to 1.
    /// </summary>
    public class PurchaseService : SystemServiceMonoBehavior
    {
        public const string productId = "full_version";
        public const string productIdDiscounted = "full_version_discounted";

        public static PurchaseService instance;

        public event System.Action onPurchaseOk;
        public event System.Action onPurchaseFailure;

        /// <summary>
        /// The products the store sells; null until it has answered.
        /// </summary>
        private Product[] products;

        /// <summary>
        /// The store is asked at once, so it has answered by the time the kernel is loaded.
        /// </summary>
        public void Awake()
        {
            instance = this;
            // The callback keeps whatever array the store returns, so a product the store does not
            // sell is simply absent from it; that absence is what IsDiscountedProductAviable
            // tests.
            Store.Initialize(new string[] { productId, productIdDiscounted }, x => products = x);
        }

        public bool IsReady()
        {
            return products != null;
        }

        public bool IsDiscountedProductAviable()
        {
            return GetProduct(productIdDiscounted) != null;
        }

        public decimal GetPrice()
        {
            Product product = GetProduct(productId);
            return product != null ? product.price : 0;
        }

        public decimal GetPriceDiscounted()
        {
            Product product = GetProduct(productIdDiscounted);
            return product != null ? product.price : 0;
        }

        public string GetCurrencyCharacter()
        {
            // The full product's currency is used first; the discounted product only decides it
            // when the full product is absent.
            Product product = GetProduct(productId) ?? GetProduct(productIdDiscounted);
            if (product == null)
            {
                return string.Empty;
            }

            // Five known codes become their symbols; any other code, for one outside these five,
            // comes back unchanged as the symbol.
            switch (product.currency)
            {
                case "USD": return "$";
                case "EUR": return "€";
                case "GBP": return "£";
                case "RUB": return "₽";
                case "JPY": return "¥";
                default: return product.currency;
            }
        }

        public void BuyUnlock()
        {
            Store.Purchase(productId, OnPurchaseResult);
        }

        public void BuyUnlockDiscounted()
        {
            Store.Purchase(productIdDiscounted, OnPurchaseResult);
        }

        public void RestorePurchases()
        {
            Store.Restore(ids =>
            {
                // Either product counts as the full version, so a restored discounted purchase
                // unlocks as well. When neither is listed, neither event is raised.
                if (ids.Contains(productId) || ids.Contains(productIdDiscounted))
                {
                    Unlock();
                }
            });
        }

        private void OnPurchaseResult(bool paid)
        {
            if (paid)
            {
                Unlock();
            }
            else if (onPurchaseFailure != null)
            {
                onPurchaseFailure();
            }
        }

        private void Unlock()
        {
            // Saved at once, so the unlock is kept even if the app ends before PlayerPrefs would
            // save on quit.
            PlayerPrefs.SetInt("full_version", 1);
            PlayerPrefs.Save();

            if (onPurchaseOk != null)
            {
                onPurchaseOk();
            }
        }

        private Product GetProduct(string id)
        {
            // Before the store answers, every id gives null, which the price getters turn into 0.
            return products == null ? null : products.FirstOrDefault(x => x.id == id);
        }
    }
}
