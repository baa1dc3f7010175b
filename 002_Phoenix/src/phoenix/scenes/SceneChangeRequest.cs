/*
 * Request type for scene changes; it adds nothing to Request.
 */
using solnerex.core.endorsement;
namespace phoenix.scenes
{
    public class SceneChangeRequest : Request
    {
    }
}
