/// <summary>
/// Kinds of pieces collected for goals and skills; 1 to 6 are the coloured pieces.
/// </summary>
public enum Collections
{
	Item_B = 1,
	Item_G = 2,
	Item_O = 3,
	Item_R = 4,
	Item_V = 5,
	Item_Y = 6,
	Specail_B = 8,
	Specail_P = 9,
	Book = 11,
	Item_Bless = 12,
}
