/// <summary>
/// Five reward kinds with no explicit values, so CommanderExp is 0 and MechFragment is 4.
/// </summary>
public enum RewardType
{
	CommanderExp,
	SoftCoin,
	HardCoin,
	MechCoin,
	MechFragment
}
