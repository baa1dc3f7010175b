/*
 * Holds the client version string and derives the build number from it, which is the text after
 * the last dot: "1.23.3.3313" gives "3313".
 */
using System;

public static class ClientVersion
{
    public const string Version = "1.23.3.3313";

    public static string BuildVersion
    {
        get { return Version.Substring(Version.LastIndexOf(".", StringComparison.OrdinalIgnoreCase) + 1); }
    }
}
