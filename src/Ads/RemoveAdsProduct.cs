/*
 * Sets up a non-consumable remove_ads product with Unity IAP when the component wakes, keeps the
 * store controller once initialization succeeds, and marks the product bought when the store
 * reports a purchase. AdManager reads Purchased to turn ads off.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Ads
{
    public class RemoveAdsProduct : MonoBehaviour, IStoreListener
    {
        public const string ProductId = "remove_ads";

        /// <summary>
        /// Starts with an empty handler, so ProcessPurchase can raise it without a null check.
        /// </summary>
        public event Action OnProductPurchased = delegate { };

        private IStoreController store;

        public bool Purchased { get; private set; }

        public bool IsAvailable
        {
            get { return store != null && !Purchased; }
        }

        private void Awake()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(ProductId, ProductType.NonConsumable);
            UnityPurchasing.Initialize(this, builder);
        }

        public void Purchase()
        {
            // Before OnInitialized has run, store is null and this throws NullReferenceException;
            // IsAvailable is false in that case.
            store.InitiatePurchase(ProductId);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            store = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Each processed purchase sets Purchased and raises the event; returning Complete
            // tells the store no further confirmation is pending.
            Purchased = true;
            OnProductPurchased();
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
        }
    }
}
