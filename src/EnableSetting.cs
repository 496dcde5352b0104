/// <summary>
/// Selects how a MenuNode decides which menus it belongs to.
/// </summary>
public enum EnableSetting
{
	MenuIndexes,
}
