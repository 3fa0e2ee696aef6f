/// <summary>
/// The bundle version shown in the settings panel.
/// </summary>
public class CurrentBundleVersion
{
	public static readonly string version = "1.0";
}
