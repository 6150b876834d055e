/// <summary>
/// Statics shared by the scripts. They outlive scene loads.
/// </summary>
public class GameConstant {

	public static bool soomlaInit;

	public static int counter;
}
