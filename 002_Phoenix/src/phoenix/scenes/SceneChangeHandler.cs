/*
 * Base for components that take part in scene changes. It subscribes to the SceneChangeEndorser on
 * Start and unsubscribes on destroy. Handle runs the subclass's handle coroutine through
 * CommandUtil.Execute and yields its result.
 */
using System.Collections;
using UnityEngine;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.endorsement;

namespace phoenix.scenes
{
    public abstract class SceneChangeHandler : MonoBehaviour, IRequestHandler<SceneChangeRequest>
    {
        protected abstract IEnumerator handle(SceneChangeRequest request);

        void Start()
        {
            Finder.FindOrThrow<SceneChangeEndorser>().Subscribe(this);
        }

        void OnDestroy()
        {
            SceneChangeEndorser endorser;
            // TryFind is used so that destruction still succeeds when no endorser can be found.
            if(Finder.TryFind(out endorser))
                endorser.Unsubscribe(this);
        }
        
        public IEnumerator Handle(SceneChangeRequest request)
        {
            yield return CommandUtil.Execute(handle(request));
        }
    }
}
