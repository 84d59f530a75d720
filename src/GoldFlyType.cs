/// <summary>
/// Tags passed with a gold flight, for example Buy_SpecialOffer after a purchase.
/// </summary>
public enum GoldFlyType
{
	Default,
	GoldPack,
	Ads_Gold,
	Buy_Gold100,
	Buy_Gold550,
	Buy_Gold1200,
	Buy_SpecialOffer,
}
