/// <summary>
/// Three pickup kinds, valued 0 to 2 in order: gold, ammo, health.
/// </summary>
public enum ePickupType
{
	ePickUpType_Gold,
	ePickUpType_Ammo,
	ePickUpType_Health
}
