/// <summary>
/// Kind of a strike: weapons are stopped by armour, magic is not.
/// </summary>
public enum DamageType {
	Physical,
	Magic
}
