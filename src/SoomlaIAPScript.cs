using Soomla.Store;

/// <summary>
/// The store's assets. The lifetime product unlocks every vehicle.
/// </summary>
public class SoomlaIAPScript : IStoreAssets {

	public const string NO_ADS_LIFETIME_PRODUCT_ID = "no_ads_lifetime";
}
