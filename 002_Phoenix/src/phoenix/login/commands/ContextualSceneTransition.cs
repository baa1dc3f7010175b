using System.Collections;
using solnerex.core.commands;
using phoenix.command;
using phoenix.UI.globalNav;

namespace phoenix.login.commands
{
    /// Opens a scene with a context object of the given name for it; ends when the scene has cleaned that context up.
    public class ContextualSceneTransition : Command
    {
        private readonly string contextName;
        private readonly PhxScenes scene;

        public ContextualSceneTransition(string contextName, PhxScenes scene)
        {
            this.contextName = contextName;
            this.scene = scene;
        }

        /// <summary>
        /// The name must parse as a PhxScenes value.
        /// </summary>
        public ContextualSceneTransition(string contextName, string sceneName)
            : this(contextName, EnumUtil.Parse<PhxScenes>(sceneName))
        {
        }

        protected override IEnumerator execute()
        {
            // The context exists before the transition so the new scene can find it.
            ContextObjectUtil.CreateContextObject(contextName);
            yield return new SceneTransition(scene, string.Empty, string.Empty);
            // The command ends only when something removes the context. If it is never removed, it
            // never ends.
            while (ContextObjectUtil.HasContextObject(contextName))
            {
                yield return null;
            }
        }
    }
}
