/*
 * Binds the subscribable endorser base to scene change requests and adds no members of its own.
 */
using solnerex.core.endorsement;

namespace phoenix.scenes
{
    public class SceneChangeEndorser : SubscribableEndorser<SceneChangeRequest>
    {
    }
}
