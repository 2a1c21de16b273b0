// Stand-ins for the game's plug-ins, written from the game's calls:
// - CodeStage.AntiCheat.ObscuredTypes: an int kept encoded in memory, and prefs stored encoded (working replacement);
// - GoogleAnalytics: the analytics server can't be had, so hits are kept in a list and printed;
// - UnityEngine.Purchasing: billing stand-in; it answers unpaid, every purchase fails unless a test marks that product paid;
// - UnityEngine.Advertisements and GoogleMobileAds.Api: ad stand-ins; no ad is ready unless a test says so;
// - Facebook.Unity: sign-in stand-in, never logged in;
// - Prime31: device stand-in; keeps the scheduled notifications and the shared text, and prints them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>An int held XOR-ed with a per-value key, so the plain number is never in memory.</summary>
    public struct ObscuredInt
    {
        static readonly System.Random keys = new System.Random();
        readonly int key, hidden;

        ObscuredInt(int value)
        {
            key = keys.Next(1, int.MaxValue);
            hidden = value ^ key;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.hidden ^ value.key; }
        public override string ToString() { return ((int)this).ToString(); }
    }

    /// <summary>Ints saved through PlayerPrefs in an encoded form, with a check that rejects edited values.</summary>
    public static class ObscuredPrefs
    {
        const int Mask = 0x5A3C96E1;

        static int Hash(string key)
        {
            int h = 17;
            foreach (char c in key) h = h * 31 + c;
            return h;
        }

        static string Encode(string key, int value)
        {
            int hidden = value ^ Mask ^ Hash(key);
            return Convert.ToBase64String(BitConverter.GetBytes(hidden)) + ":" + ((hidden * 31) ^ Mask).ToString("x");
        }

        public static void SetInt(string key, int value) { PlayerPrefs.SetString(Stable(key), Encode(Stable(key), value)); }

        public static int GetInt(string key, int defaultValue)
        {
            string stored = PlayerPrefs.GetString(Stable(key), null);
            if (string.IsNullOrEmpty(stored)) return defaultValue;
            string[] parts = stored.Split(':');
            int hidden = BitConverter.ToInt32(Convert.FromBase64String(parts[0]), 0);
            if (parts.Length != 2 || parts[1] != ((hidden * 31) ^ Mask).ToString("x")) return defaultValue;
            return hidden ^ Mask ^ Hash(Stable(key));
        }

        static string Stable(string key) { return "obscured_" + key; }
    }
}

namespace GoogleAnalytics
{
    public static class Client
    {
        public static readonly List<string> Hits = new List<string>();

        public static void SendEventHit(string category, string action, string label, long value)
        {
            string hit = category + " / " + action + " / " + label + " / " + value;
            Hits.Add(hit);
            Engine.Print("ANALYTICS " + hit);
        }
    }
}

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>
        /// Fixed at false in this stub, unlike the Facebook SDK, where it tells whether a user is
        /// signed in.
        /// </summary>
        public static bool IsLoggedIn { get { return false; } }
    }
}

namespace Prime31
{
    public class AndroidNotificationConfiguration
    {
        public long secondsFromNow;
        public string title, subtitle, tickerText, smallIcon, largeIcon;

        public AndroidNotificationConfiguration(long secondsFromNow, string title, string subtitle, string tickerText)
        {
            this.secondsFromNow = secondsFromNow;
            this.title = title;
            this.subtitle = subtitle;
            this.tickerText = tickerText;
        }
    }

    public static class EtceteraAndroid
    {
        public static readonly Dictionary<int, AndroidNotificationConfiguration> Scheduled = new Dictionary<int, AndroidNotificationConfiguration>();
        public static readonly List<string> Shared = new List<string>();
        static int nextId = 1;

        public static int scheduleNotification(AndroidNotificationConfiguration config)
        {
            int id = nextId++;
            Scheduled[id] = config;
            Engine.Print("NOTIFICATION " + id + " in " + config.secondsFromNow + " s: " + config.title);
            return id;
        }

        public static void cancelNotification(int id)
        {
            Scheduled.Remove(id);
            Engine.Print("NOTIFICATION " + id + " cancelled");
        }

        public static void shareWithNativeShareIntent(string text, string subject, string chooserText)
        {
            Shared.Add(text);
            Engine.Print("SHARE " + text);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Placements a test has made ready, with the result their next show reports.</summary>
        public static readonly Dictionary<string, ShowResult> Ready = new Dictionary<string, ShowResult>();

        /// <summary>
        /// A placement is ready only when a test has put it in Ready, unlike Unity Ads, which
        /// reports whether an ad for that placement has loaded.
        /// </summary>
        public static bool IsReady(string placement) { return Ready.ContainsKey(placement); }

        public static void Show(string placement, ShowOptions options = null)
        {
            if (!Ready.TryGetValue(placement, out ShowResult result)) return;
            Ready.Remove(placement);
            Engine.Print("AD " + placement + " " + result);
            // The result callback runs at once, inside Show, while Unity Ads calls it only after
            // the player has watched or closed the ad.
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        /// <summary>Whether the next request is filled; only a test sets it.</summary>
        public static bool Fill;
        readonly string unit;
        bool loaded;

        public InterstitialAd(string adUnitId) { unit = adUnitId; }
        /// <summary>
        /// The request is ignored and the load settles at once from Fill, whereas the Google Mobile
        /// Ads SDK loads over the network and finishes later.
        /// </summary>
        public void LoadAd(AdRequest request) { loaded = Fill; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Print("AD interstitial " + unit);
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    /// <summary>The billing stand-in: every purchase fails as unpaid, unless a test has marked that product paid.</summary>
    public static class UnityPurchasing
    {
        /// <summary>The store's price for each product id; the store side, filled by whoever plays it.</summary>
        public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();
        static readonly HashSet<string> paid = new HashSet<string>();

        /// <summary>Only a test calls this: the next purchase of that product goes through.</summary>
        public static void MarkPaid(string productId) { paid.Add(productId); }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener);
            foreach (ProductDefinition d in builder.products)
                store.products.all.Add(new Product
                {
                    definition = d,
                    availableToPurchase = true,
                    metadata = new ProductMetadata { localizedPriceString = Prices.TryGetValue(d.id, out string price) ? price : "" }
                });
            // OnInitialized is called before Initialize returns, whereas Unity IAP reports back
            // only after the store has answered.
            listener.OnInitialized(store, new Extensions());
        }

        class Extensions : IExtensionProvider { }

        class Store : IStoreController
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public Store(IStoreListener listener) { this.listener = listener; }

            public void InitiatePurchase(Product product)
            {
                Engine.Print("PURCHASE " + product.definition.id);
                // No store is asked: each MarkPaid lets one purchase through, and what
                // ProcessPurchase returns is ignored, unlike Unity IAP, where Pending keeps the
                // purchase open.
                if (paid.Remove(product.definition.id)) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
