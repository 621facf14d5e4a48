// Stand-in for the Soomla store plug-in (a real-money billing service): purchases are never paid.
// A purchase ends as cancelled and a restore finds nothing; only a test's own call
// (SoomlaStore.CompletePurchaseForTest) can make a purchase of a catalogue item succeed.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    /// <summary>The catalogue the game hands to the store at start.</summary>
    public interface IStoreAssets
    {
        VirtualGood[] GetGoods();
    }

    /// <summary>How an item is paid for.</summary>
    public abstract class PurchaseType { }

    /// <summary>An item's product in the platform's store.</summary>
    public class MarketItem
    {
        public readonly string ProductId;
        public readonly double Price;

        /// <summary>
        /// The price as the platform's store shows it, in the user's currency. No store answers
        /// here, so it stays empty and callers fall back to Price.
        /// </summary>
        public readonly string MarketPriceAndCurrency = string.Empty;

        public MarketItem(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    /// <summary>Paid with real money through the platform's store.</summary>
    public class PurchaseWithMarket : PurchaseType
    {
        public readonly MarketItem MarketItem;

        public PurchaseWithMarket(string productId, double price)
        {
            MarketItem = new MarketItem(productId, price);
        }
    }

    public abstract class PurchasableVirtualItem
    {
        public readonly string ItemId;
        public readonly PurchaseType PurchaseType;

        // The name and description are display texts that nothing reads.
        protected PurchasableVirtualItem(string itemId, string name, string description, PurchaseType purchaseType)
        {
            ItemId = itemId;
            PurchaseType = purchaseType;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string itemId, string name, string description, PurchaseType purchaseType)
            : base(itemId, name, description, purchaseType) { }
    }

    /// <summary>A good bought once and kept for ever.</summary>
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string itemId, string name, string description, PurchaseType purchaseType)
            : base(itemId, name, description, purchaseType) { }
    }

    /// <summary>A named group of goods, for display only.</summary>
    public class VirtualCategory
    {
        public VirtualCategory(string name, List<string> goodItemIds) { }
    }

    /// <summary>The game has no virtual currencies; the type exists for the catalogue's empty list.</summary>
    public class VirtualCurrency { }

    /// <summary>The game has no currency packs; the type exists for the catalogue's empty list.</summary>
    public class VirtualCurrencyPack { }

    public static class StoreInfo
    {
        private static VirtualGood[] goods;

        internal static void Load(IStoreAssets storeAssets)
        {
            goods = storeAssets.GetGoods();
        }

        internal static bool IsLoaded { get { return goods != null; } }

        /// <summary>The catalogue good sold as that market product; throws when there is none.</summary>
        public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
        {
            if (goods == null) {
                throw new InvalidOperationException("The store has not been initialised with a catalogue.");
            }
            foreach (VirtualGood good in goods) {
                PurchaseWithMarket market = good.PurchaseType as PurchaseWithMarket;
                if (market != null && market.MarketItem.ProductId == productId) {
                    return good;
                }
            }
            throw new KeyNotFoundException("No catalogue item is sold as product '" + productId + "'.");
        }
    }

    public static class SoomlaStore
    {
        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.Load(storeAssets);
        }

        /// <summary>
        /// Asks the platform's store to sell the product. No billing service answers here, so the
        /// purchase is never paid: it ends with OnMarketPurchaseCancelled.
        /// </summary>
        public static void BuyMarketItem(string productId, string payload)
        {
            StoreEvents.MarketPurchaseCancelled(StoreInfo.GetPurchasableItemWithProductId(productId));
        }

        /// <summary>Nothing was ever paid, so the restore finishes with nothing restored.</summary>
        public static void RestoreTransactions()
        {
            StoreEvents.RestoreTransactionsStarted();
            StoreEvents.RestoreTransactionsFinished(StoreInfo.IsLoaded);
        }

        /// <summary>
        /// FOR TESTS ONLY: completes a paid purchase of a catalogue product, raising
        /// OnMarketPurchase as the store would once the payment went through.
        /// </summary>
        public static void CompletePurchaseForTest(string productId)
        {
            StoreEvents.MarketPurchase(StoreInfo.GetPurchasableItemWithProductId(productId), string.Empty, new Dictionary<string, string>());
        }
    }

    public static class StoreEvents
    {
        public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static event Action OnRestoreTransactionsStarted;
        public static event Action<bool> OnRestoreTransactionsFinished;
#pragma warning disable 67 // Never raised: no billing service is here to defer a payment or fail.
        public static event Action<PurchasableVirtualItem, string> OnMarketPurchaseDeferred;
        public static event Action<int> OnUnexpectedStoreError;
#pragma warning restore 67

        internal static void MarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
        {
            if (OnMarketPurchase != null) OnMarketPurchase(item, payload, extra);
        }

        internal static void MarketPurchaseCancelled(PurchasableVirtualItem item)
        {
            if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(item);
        }

        internal static void RestoreTransactionsStarted()
        {
            if (OnRestoreTransactionsStarted != null) OnRestoreTransactionsStarted();
        }

        internal static void RestoreTransactionsFinished(bool success)
        {
            if (OnRestoreTransactionsFinished != null) OnRestoreTransactionsFinished(success);
        }
    }
}
