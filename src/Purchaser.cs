/*
 * Registers six consumable product ids with Unity IAP, starts purchases of them, and hands each
 * completed purchase to ValidInAppScript. Start initialises the store only while the static
 * controller is null. OnInitialized then keeps the controller and extensions in static fields, so
 * other instances and later scenes reuse them. BuyConsumable needs that controller; without it, it
 * logs and returns. Otherwise it asks the controller to buy the product by id, and the store
 * answers through ProcessPurchase or OnPurchaseFailed.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace CompleteProject
{
    /// <summary>
    /// The store listener: initialises the emerald packs with the store and buys them; a paid
    /// purchase is handed to ValidInAppScript, which adds the emeralds.
    /// </summary>
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        public static IStoreController m_StoreController;
        public static IExtensionProvider m_StoreExtensionProvider;

        private static readonly string[] products = { "promo_200", "50_emeralds", "100_emerald", "200_emerald", "500_emerald", "1000_emerald" };

        void Start()
        {
            // The field stays null until OnInitialized runs. A Start that comes while an earlier
            // initialisation is still pending, or after one failed, calls Initialize again.
            if (m_StoreController == null)
            {
                ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                foreach (string id in products)
                {
                    builder.AddProduct(id, ProductType.Consumable);
                }
                UnityPurchasing.Initialize(this, builder);
            }
        }

        public void BuyConsumable(string productId)
        {
            if (m_StoreController == null)
            {
                Debug.Log("BuyConsumable FAIL. Not initialized.");
                return;
            }
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyConsumable FAIL. Not purchasing product: " + productId);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            FindObjectOfType<ValidInAppScript>().Add_item(args.purchasedProduct.definition.id);
            // Complete tells the store the product has been delivered, so the same purchase is not
            // sent to ProcessPurchase again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("OnPurchaseFailed: " + product.definition.id + ", " + reason);
        }
    }
}
