using System.Collections.Generic;

/// <summary>
/// A gift pack: its rewards, 0 hammer, 1 glove, 2 rocket, 3 wand, 4 umbrella, 5 gold, 6 unlimited
/// life.
/// </summary>
public class AdsGiftPack
{
	List<int> _gifts;

	public AdsGiftPack(params int[] gifts)
	{
		_gifts = new List<int>(gifts);
	}

	public List<int> getGiftList()
	{
		return _gifts;
	}
}
