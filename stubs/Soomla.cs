// Stand-in for the Soomla store plug-in: a billing service that answers unpaid. Nothing is sold;
// an item's balance is 0 unless a test gives it with StoreInventory.GiveItem.
using System;
using System.Collections.Generic;

namespace Soomla.Store {
    public interface IStoreAssets {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class MarketItem {
        public string ProductId;
        public double Price;

        public MarketItem(string productId, double price) {
            ProductId = productId;
            Price = price;
        }
    }

    public abstract class PurchaseType {
    }

    public class PurchaseWithMarket : PurchaseType {
        public MarketItem MarketItem;

        public PurchaseWithMarket(MarketItem marketItem) {
            MarketItem = marketItem;
        }
    }

    public abstract class PurchasableVirtualItem {
        public string Name;
        public string Description;
        public string ID;
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string id, PurchaseType purchaseType) {
            Name = name;
            Description = description;
            ID = id;
            PurchaseType = purchaseType;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem {
        protected VirtualGood(string name, string description, string id, PurchaseType purchaseType)
            : base(name, description, id, purchaseType) {
        }
    }

    public class LifetimeVG : VirtualGood {
        public LifetimeVG(string name, string description, string id, PurchaseType purchaseType)
            : base(name, description, id, purchaseType) {
        }
    }

    public class VirtualCurrency {
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem {
        public VirtualCurrencyPack(string name, string description, string id, PurchaseType purchaseType)
            : base(name, description, id, purchaseType) {
        }
    }

    public class VirtualCategory {
    }

    public static class StoreEvents {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase =
            delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action OnRestoreTransactionsStarted = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
    }

    public static class SoomlaStore {
        internal static IStoreAssets assets;

        public static bool Initialized => assets != null;

        public static bool Initialize(IStoreAssets storeAssets) {
            assets = storeAssets;
            return true;
        }

        // A restore that finds nothing bought.
        public static void RefreshInventory() {
            StoreEvents.OnRestoreTransactionsStarted();
            StoreEvents.OnRestoreTransactionsFinished(false);
        }
    }

    public static class StoreInventory {
        private static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        public static int GetItemBalance(string itemId) {
            int balance;
            return balances.TryGetValue(itemId, out balance) ? balance : 0;
        }

        // The only way to pay: a test's own call.
        public static void GiveItem(string itemId, int amount) {
            balances[itemId] = GetItemBalance(itemId) + amount;
        }

        // No market: every purchase is reported cancelled.
        public static void BuyItem(string itemId) {
            if (SoomlaStore.assets == null) {
                return;
            }
            // Only the goods are searched, so a currency pack's ID, or any unknown ID, ends with
            // no event at all. The Soomla plug-in buys currency packs through this same call.
            foreach (VirtualGood good in SoomlaStore.assets.GetGoods()) {
                if (good.ID == itemId) {
                    StoreEvents.OnMarketPurchaseCancelled(good);
                    return;
                }
            }
        }
    }
}
