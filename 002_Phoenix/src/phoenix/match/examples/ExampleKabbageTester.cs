/*
 * Inspector trigger: ticking runIt executes one ExampleKabbageMoveCommand with this tester, whose
 * Kabbage prefab and transform the command uses, then clears the flag.
 */
using solnerex.core.commands;
using UnityEngine;

namespace phoenix.match.examples
{
    public class ExampleKabbageTester : MonoBehaviour
    {
        public bool runIt;
        public RenderAnimator Kabbage;
        public float WaitDuration = 3f;


        void Update()
        {
            if (runIt)
            {
                runIt = false;
                CommandUtil.Execute(new ExampleKabbageMoveCommand(this));
            }
        }
    }
}
