// Stand-in for the Android-only HTTPS helper plugin, which adds a trusted certificate on Android.
// Off Android there is nothing to add, so it does nothing.
public class AndroidHttpsHelper
{
	public static void AddCertificate(string certificate)
	{
	}
}
