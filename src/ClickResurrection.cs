/// <summary>
/// Whether the wrong-direction warning may show. Pausing hides it, and resuming allows it again.
/// </summary>
public class ClickResurrection {

	public static bool showWrongDerection;
}
