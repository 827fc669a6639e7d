/// <summary>
/// Set while the kart heads the wrong way, which inverts the rank changes.
/// </summary>
public class WrongDerection {

	public static bool wrongWay;
}
