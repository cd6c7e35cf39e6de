/// <summary>
/// Goal previews of the in-game ready screen, in the order of NewMatch3UI's ready objects.
/// </summary>
public enum ReadyConditionType
{
	kCloud,
	kCollectTile,
	kBattle,
	kDefence,
	kScore,
	kPost,
	kHuman,
}
