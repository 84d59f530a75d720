/// <summary>
/// The maps of 30 levels each, from 1.
/// </summary>
public enum M_FightMaps
{
}
