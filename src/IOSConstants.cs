/// <summary>
/// Holds string constants for the full and lite iOS builds: bundle identifiers, build and product
/// names, version strings, store IDs and the name of the build output folder. Because they are
/// const, the values are compiled into every place that uses them.
/// </summary>
public class IOSConstants
{
	public const string iOSBundleIdentifierFull      = "com.example.majormayhem";
	public const string iOSBundleIdentifierLite      = "com.example.majormayhemlite";
	
	public const string iOSFullBuildName 			 = "MajorMayhemFull";
	public const string iOSFullProductName 			 = "Mayhem";

	public const string iOSLiteBuildName 			 = "MajorMayhemLite";
	public const string iOSLiteProductName 			 = "Mayhem Lite";
	
	public const string iOSVersionFull				 = "2.0.1";
	public const string iOSVersionLite				 = "2.0.1";
	
	public const string iTunesIDFull           		 = "000000000";
	public const string iTunesIDLite           		 = "000000001";
	
	public const string iOSBuildFolder				 = "iOSBuilds";
}
