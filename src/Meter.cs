/// <summary>
/// Speed meter state. CarControl reads the acceleration and drag, and a restart clears the pass count.
/// </summary>
public class Meter {

	public static bool accelerateFull;
	public static float passSpeed;
	public static float dragSpeed = 1;
	public static int pass;
}
