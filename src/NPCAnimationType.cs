/// <summary>
/// NPC animation state names, valued 0 to 4 in declaration order.
/// </summary>
public enum NPCAnimationType
{
	stand,
	cheer,
	stand_1,
	regret,
	stop
}
