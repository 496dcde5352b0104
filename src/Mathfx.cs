/// <summary>
/// Declares a public class with no fields or methods of its own.
/// </summary>
public class Mathfx
{
}
