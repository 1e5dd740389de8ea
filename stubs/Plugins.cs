// Stand-ins for the Android plug-ins: the event dispatcher (UnionAssets.FLE), AdMob ads, Google Play
// billing, native dialogs and sharing. Nothing reaches a device, an ad network or a store: ads and
// shares are logged, and the store answers every purchase unpaid.
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

namespace UnionAssets.FLE
{
    public class CEvent
    {
        public object dispatcher;
        public object data;
    }

    public class EventDispatcher
    {
        readonly List<KeyValuePair<string, Delegate>> listeners = new List<KeyValuePair<string, Delegate>>();

        public void addEventListener(string eventName, Action listener) { listeners.Add(new KeyValuePair<string, Delegate>(eventName, listener)); }
        public void addEventListener(string eventName, Action<CEvent> listener) { listeners.Add(new KeyValuePair<string, Delegate>(eventName, listener)); }
        public void removeEventListener(string eventName, Action<CEvent> listener) { listeners.Remove(new KeyValuePair<string, Delegate>(eventName, listener)); }

        public void dispatch(string eventName, object data = null)
        {
            foreach (KeyValuePair<string, Delegate> l in listeners.ToArray())
            {
                if (l.Key != eventName) continue;
                if (l.Value is Action action) action();
                else ((Action<CEvent>)l.Value)(new CEvent { dispatcher = this, data = data });
            }
        }
    }
}

public enum GADBannerSize { BANNER, MEDIUM_RECTANGLE }

public class GoogleMobileAdBanner
{
    public int width, height, x, y;
    public bool IsVisible;

    public void Show() { IsVisible = true; }
    public void Hide() { IsVisible = false; }
    public void SetBannerPosition(int x, int y) { this.x = x; this.y = y; }
}

public static class GoogleMobileAd
{
    public static EventDispatcher controller = new EventDispatcher();
    /// <summary>The last banner made, for the host to show.</summary>
    public static GoogleMobileAdBanner banner;

    internal static void Reset()
    {
        controller = new EventDispatcher();
        banner = null;
    }

    public static void Init() { }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        banner = size == GADBannerSize.MEDIUM_RECTANGLE ? new GoogleMobileAdBanner { width = 300, height = 250 } : new GoogleMobileAdBanner { width = 320, height = 50 };
        return banner;
    }

    /// <summary>
    /// Reports the ad as loaded at once, inside this call, where the real plug-in dispatches this
    /// event only after the ad has downloaded.
    /// </summary>
    public static void LoadInterstitialAd() { controller.dispatch("on_interstitial_ad_loaded"); }

    public static void ShowInterstitialAd() { Debug.Log("[ad] an interstitial ad was shown"); }
}

public class SA_Singleton<T> where T : class, new()
{
    static T inst;
    /// <summary>
    /// A plain object made on first use, where the real singleton is a MonoBehaviour on its own
    /// GameObject.
    /// </summary>
    public static T instance { get { return inst ?? (inst = new T()); } }
    internal static void ResetInstance() { inst = null; }
}

public class BillingResult
{
    public bool isSuccess;
    public int response;
    public string message = "";
    public GooglePurchaseTemplate purchase;
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class GoogleProductTemplate
{
    public string SKU;
    public string price;
}

public class AndroidInventory
{
    internal readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
    public GoogleProductTemplate GetProductDetails(string SKU) { return products.Find(p => p.SKU == SKU); }
}

/// <summary>The store answers on the next frame, as the real one answers later.</summary>
public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;

    /// <summary>The store's catalogue, SKU to price, as the host lists it.</summary>
    public readonly Dictionary<string, string> catalogue = new Dictionary<string, string>();
    public AndroidInventory inventory = new AndroidInventory();
    /// <summary>Only a test's own call sets this; then the next purchase is paid.</summary>
    public bool payNextPurchaseForTest;

    internal static void Reset()
    {
        ResetInstance();
        ActionProductPurchased = ActionProductConsumed = ActionBillingSetupFinished = ActionRetrieveProducsFinished = null;
    }

    public void loadStore()
    {
        Engine.Later(() => ActionBillingSetupFinished?.Invoke(new BillingResult { isSuccess = true }));
    }

    public void retrieveProducDetails()
    {
        Engine.Later(() =>
        {
            inventory.products.Clear();
            foreach (KeyValuePair<string, string> p in catalogue) inventory.products.Add(new GoogleProductTemplate { SKU = p.Key, price = p.Value });
            ActionRetrieveProducsFinished?.Invoke(new BillingResult { isSuccess = true });
        });
    }

    public void purchase(string SKU)
    {
        bool paid = payNextPurchaseForTest;
        payNextPurchaseForTest = false;
        BillingResult result = new BillingResult { isSuccess = paid, purchase = new GooglePurchaseTemplate { SKU = SKU } };
        if (!paid)
        {
            result.response = 1;
            result.message = "not paid (billing stand-in)";
        }
        Engine.Later(() => ActionProductPurchased?.Invoke(result));
    }

    public void consume(string SKU)
    {
        // Reports success for any SKU, even one never bought, where Google Play refuses to consume
        // an item the user does not own.
        Engine.Later(() => ActionProductConsumed?.Invoke(new BillingResult { isSuccess = true, purchase = new GooglePurchaseTemplate { SKU = SKU } }));
    }
}

public class IOSInAppPurchaseManager : SA_Singleton<IOSInAppPurchaseManager>
{
    /// <summary>
    /// Sends no answer back at all, where the real store reports the outcome of the transaction.
    /// </summary>
    public void buyProduct(string productId) { Debug.Log("[store] " + productId + " not paid (billing stand-in)"); }
}

public enum AndroidDialogResult { YES, NO }

/// <summary>Logs the question and waits for the host's "dialog yes|no".</summary>
public class AndroidDialog : EventDispatcher
{
    public static AndroidDialog current;

    public static AndroidDialog Create(string title, string message)
    {
        Debug.Log("[dialog] " + title + " " + message + " (answer: dialog yes|no)");
        current = new AndroidDialog();
        return current;
    }

    public void Answer(AndroidDialogResult result)
    {
        if (current == this) current = null;
        dispatch("complete", (int)result);
    }
}

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        Debug.Log("[message] " + title + ": " + message);
        return new AndroidMessage();
    }
}

public static class UM_ShareUtility
{
    public static void ShareMedia(string caption, string message) { Debug.Log("[share] " + caption + ": " + message); }
}
