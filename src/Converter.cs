public class Converter
{
	/// <summary>
	/// The number in target, or 0 for null, empty or text that is not a number.
	/// </summary>
	public static int ToInt (string target)
	{
		int result;
		if (int.TryParse (target, out result)) {
			return result;
		}
		return 0;
	}
}
