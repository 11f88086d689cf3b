// Stand-in for Unity IAP (UnityEngine.Purchasing): UnityPurchasing and the store controller behind
// it. No store is reached: Initialize answers at once with the products the builder added, priced
// from Prices; every purchase is declined as unpaid and a restore answers false. Only the test
// assembly can switch on approval (ApprovePurchases is internal), so no host setting can buy.

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>
        /// Localized price string by product id. A product not listed costs DefaultPrice.
        /// </summary>
        public static Dictionary<string, string> Prices { get; } = new Dictionary<string, string>();

        public static string DefaultPrice { get; set; } = "$0.99";

        /// <summary>
        /// When true, InitiatePurchase pays: the listener's ProcessPurchase runs instead of
        /// OnPurchaseFailed. Reachable from the test assembly only.
        /// </summary>
        internal static bool ApprovePurchases { get; set; }

        static UnityPurchasing()
        {
            // A new start of the player never keeps a test's approval.
            Engine.Resetting += () => ApprovePurchases = false;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (var definition in builder.Products)
            {
                string price;
                if (!Prices.TryGetValue(definition.id, out price))
                {
                    price = DefaultPrice;
                }
                products.Add(new Product(definition, new ProductMetadata(price)));
            }
            if (products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var controller = new StoreController(listener, new ProductCollection(products.ToArray()));
            listener.OnInitialized(controller, new ExtensionProvider());
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener m_Listener;

            public ProductCollection products { get; private set; }

            public StoreController(IStoreListener listener, ProductCollection collection)
            {
                m_Listener = listener;
                products = collection;
            }

            public void InitiatePurchase(string productId)
            {
                Product product = Array.Find(products.all, p => p.definition.id == productId);
                if (product == null)
                {
                    m_Listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                }
                else if (ApprovePurchases)
                {
                    m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }

        private class ExtensionProvider : IExtensionProvider
        {
            public T GetExtension<T>() where T : IStoreExtension
            {
                IStoreExtension extension = new AppleExtensions();
                if (extension is T)
                {
                    return (T)extension;
                }
                return default(T);
            }
        }

        private class AppleExtensions : IAppleExtensions
        {
            public void RestoreTransactions(Action<bool> callback)
            {
                if (callback != null)
                {
                    callback(false);
                }
            }
        }
    }
}
