/*
 * Plain value type holding two file strings and an integer version.
 */
using System;

namespace solnerex.u5bundles.bundles
{
    public struct ManifestInfo
	{
		public String VersionFile;
		public String File;
		public int Version;
	}
}
