/// <summary>
/// Lists the build targets the program tells apart, from web player to WebGL.
/// </summary>
public enum BuildPlatform
{
	WebPlayer,
	Standalones,
	IOS,
	Android,
	WP8,
	WebGL
}
