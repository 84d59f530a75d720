/// <summary>
/// Ad placement names; this enum has a single member.
/// </summary>
public enum M_VungleAds
{
	Ads_Pack_Level_109,
}
