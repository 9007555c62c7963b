/// <summary>
/// House-ads settings read by vg_banner: the house-ads server's base address and this game's id,
/// sent with every banner request. Both are set before a banner starts (tests and the example point
/// the address at a server on this machine).
/// </summary>
public static class vg_interstitial {

	public static string houseadslinkbanner;
	public static string GBundleId;
}
