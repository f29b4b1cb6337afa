/// <summary>
/// Holds the version number string as a compile-time constant.
/// </summary>
public class AMMSettings {
	public const string VERSION_NUMBER = "1.4";
}
