/// <summary>
/// Key names for saved PlayerPrefs entries shared by the scripts, plus the theme count. MyGamePrefs
/// holds the flags that mark claimed free-coins rewards.
/// </summary>
public static class GlobalVariables
{
	public const string sTotalCoinsAvaliable = "TotalCoinsAvaliable";
	public const string sUnlockedTheme = "UnlockedTheme";
	/// <summary>
	/// Used as a prefix: the tests read it with a number appended, as TotalDinoUnlockedLevels2.
	/// </summary>
	public const string sTotalDinoUnlockedLevels = "TotalDinoUnlockedLevels";
	public const string sTrainsUnlockedString = "TrainsUnlockedString";
	public const string sTotalTrainsUnlocked = "TotalTrainsUnlocked";
	public const string sTotalUnlockedLevels = "TotalUnlockedLevels";
	public const int iTotalTheme = 3;
}

public static class MyGamePrefs
{
	public const string Is_FreeCoinsLike = "Is_FreeCoinsLike";
	public const string Is_FreeCoinsSub = "Is_FreeCoinsSub";
	public const string Is_FreeCoinsFollow = "Is_FreeCoinsFollow";
	public const string Is_FreeCoinsDownload = "Is_FreeCoinsDownload";
}
