using UnityEngine;

/// <summary>
/// A node of the menu line; with EnableSetting.MenuIndexes it belongs to the menus listed in
/// mMenuIndexes.
/// </summary>
public class MenuNode : MonoBehaviour
{
	public EnableSetting mEnableSetting;
	public int[] mMenuIndexes;
}
