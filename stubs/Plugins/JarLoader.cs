// Stand-in for the Android haptics plugin (JarLoader): no device here.
public static class JarLoader
{
    public static void DoHapticFeedback(int hapticType)
    {
    }
}
