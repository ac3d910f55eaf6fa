/// <summary>
/// Also the bit of the artifact in the player's artifacts mask.
/// </summary>
public enum ArtifactType
{
	Sword,
	Shield,
	Boots,
	Sack,
	Medal,
	Helm
}
