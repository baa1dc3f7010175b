/*
 * Contract with one query: whether a named bundle is in the manifest.
 */
using solnerex.core.U5bundles.bundlemanager;

namespace solnerex.u5bundles.bundles
{
    public interface IAssetBundleManager
    {
        bool DoesBundleExitsInManifest(string name);
    }
}
