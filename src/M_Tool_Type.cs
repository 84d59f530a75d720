/// <summary>
/// Tool kinds; AddTool saves each count under "Tool_" plus its name.
/// </summary>
public enum M_Tool_Type
{
	Hammer,
	ExchangeItems,
	FlyBroom,
	ResetAllItems,
	MagicCap,
}
