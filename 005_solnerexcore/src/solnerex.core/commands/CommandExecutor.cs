using System.Collections;
using UnityEngine;

namespace solnerex.core.commands
{
    /// The provider that runs commands: each runs as its coroutine, stepped each frame, for as long as the executor lives.
    public class CommandExecutor : MonoBehaviour
    {
        [SerializeField]
        bool logExecutions;

        public bool LogExecutions { get { return logExecutions; } }

        public Coroutine Execute(IEnumerator routine)
        {
            if (logExecutions) Debug.Log(string.Format("Executing: {0}.", routine));
            return StartCoroutine(routine);
        }
    }
}
