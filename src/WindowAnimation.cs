/// <summary>
/// Directions for WindowManager.OpenWindow.
/// </summary>
public static class WindowAnimation
{
	/// <summary>
	/// -1, the direction used when going back; WindowManager reverses it for the closing window.
	/// </summary>
	public const int CoverLeft = -1;
}
