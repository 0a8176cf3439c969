// Stand-in for the Android JarLoader plug-in (not rebuilt): the screen density is whatever the host sets.
public static class JarLoader
{
	// Dots per inch; 0 means unknown.
	public static float density = 0;

	public static float GetDensity()
	{
		return density;
	}
}
