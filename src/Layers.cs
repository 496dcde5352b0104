/// <summary>
/// The project's layer numbers (Section.kLayer is 9).
/// </summary>
public static class Layers
{
	public const int MENU_NODES = 8;
}
