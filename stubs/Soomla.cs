// Stand-in for the Soomla store (Soomla.Store), a billing service: it answers unpaid. Nothing is
// owned and a purchase never completes; only a test's own call may raise OnItemPurchased.
using System;

namespace Soomla.Store
{
    public interface IStoreAssets { }

    public class PurchasableVirtualItem
    {
        public string ItemId;
    }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
    }

    public static class SoomlaStore
    {
        public static bool Initialized { get; private set; }

        public static void Initialize(IStoreAssets storeAssets)
        {
            Initialized = true;
            Console.WriteLine("[store] started");
            StoreEvents.OnSoomlaStoreInitialized();
        }
    }

    public static class StoreInventory
    {
        public static int GetItemBalance(string itemId) => 0;
        public static void BuyItem(string itemId) => Console.WriteLine("[store] " + itemId + ": not paid, nothing bought");
    }
}
