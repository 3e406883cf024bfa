/// <summary>
/// Three small sets of named choices: the page reached, a reward kind and an alert kind.
/// </summary>
public enum ReachedPage
{
	Menu,
	InGame
}

public enum RewardType
{
	None,
	Coins,
	Unlock,
	WatchToResume,
	WatchToResetTime
}

public enum AlertType
{
	Quit,
	Rate,
	Share
}
