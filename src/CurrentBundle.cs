/// <summary>
/// Read-only static values giving the bundle identifier and its version as a string and as
/// integers.
/// </summary>
public static class CurrentBundle
{
    public static readonly int versionSub = 0;
    public static readonly string id = "com.cyrevex.roadsmash";
    public static readonly string version = "1.5.00";
    public static readonly int versionInt = 1500;
    public static readonly int versionStrong = 15;
}
