// Stand-in for the platform store (billing): answers on the next frame, unpaid unless a test asked it to pay.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class Product
	{
		public string id;
		public decimal price;
		public string currency;
	}

	public static class Store
	{
		private class Runner : MonoBehaviour { }

		private static readonly Product[] catalog =
		{
			new Product { id = "full_version", price = 4.99m, currency = "USD" },
			new Product { id = "full_version_discounted", price = 2.99m, currency = "USD" },
		};
		private static readonly List<string> paid = new List<string>();
		private static bool payNext;
		private static Runner runner;

		public static void Initialize(string[] productIds, System.Action<Product[]> onReady)
		{
			NextFrame(() =>
			{
				var sold = new List<Product>();
				foreach (var p in catalog) if (System.Array.IndexOf(productIds, p.id) >= 0) sold.Add(p);
				onReady?.Invoke(sold.ToArray());
			});
		}

		public static void Purchase(string productId, System.Action<bool> onResult)
		{
			// A purchase is paid only when PayNextPurchaseForTest came just before and the product
			// is in the fixed catalog. Otherwise it is answered unpaid on the next frame, where a
			// real store asks the user.
			bool pay = payNext && IsSold(productId);
			payNext = false;
			NextFrame(() =>
			{
				if (pay && !paid.Contains(productId)) paid.Add(productId);
				onResult?.Invoke(pay);
			});
		}

		public static void Restore(System.Action<string[]> onRestored)
		{
			NextFrame(() => onRestored?.Invoke(paid.ToArray()));
		}

		/// <summary>Only for tests: the next purchase (of a product the store sells) is paid.</summary>
		public static void PayNextPurchaseForTest() { payNext = true; }

		public static void Reset()
		{
			payNext = false;
			paid.Clear();
			if (runner) runner.StopAllCoroutines();
		}

		private static bool IsSold(string id)
		{
			foreach (var p in catalog) if (p.id == id) return true;
			return false;
		}

		private static void NextFrame(System.Action action)
		{
			if (!runner)
			{
				var go = new GameObject("[Store]");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			runner.StartCoroutine(After(action));
		}

		private static IEnumerator After(System.Action action)
		{
			yield return null;
			action();
		}
	}
}
