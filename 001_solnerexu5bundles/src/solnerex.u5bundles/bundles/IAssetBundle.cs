/*
 * Bundle contract exposing a name and its per-locale version entries.
 */
using System;
using System.Collections.Generic;

namespace solnerex.u5bundles.bundles
{
    public interface IAssetBundle
    {
        IEnumerable<ListingPlatformVersioning> versionings { get; }
        String Name { get; }
    }
}
