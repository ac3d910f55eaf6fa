/// <summary>
/// The hero's title for each rank, 0 to 10; Player.title shows the name.
/// </summary>
public enum PlayerTitle
{
	Peasant,
	Squire,
	Footman,
	Sergeant,
	Knight,
	Captain,
	Baron,
	Count,
	Duke,
	Marshal,
	Lord
}
