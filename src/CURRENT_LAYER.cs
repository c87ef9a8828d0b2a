/// <summary>
/// Five layer values numbered 1 to 5, with no zero member.
/// </summary>
public enum CURRENT_LAYER
{
	LAYER_1 = 1,
	LAYER_2 = 2,
	LAYER_3 = 3,
	LAYER_4 = 4,
	LAYER_5 = 5
}
