/*
 * Plays match messages as a coroutine started with the component. It idles until a match is active
 * and not resigned, then dequeues that match's messages from the shared queues one at a time. Each
 * message goes to a Delorean built for the attached MatchCommandQueue, which returns a coroutine
 * that is stepped here frame by frame until it ends before the next message is taken. When the
 * match ends or is resigned, the Delorean and running coroutine are dropped and the outer loop
 * waits for the next match.
 */
using System.Collections;
using solnerex.core.data.types;
using solnerex.core.ids;
using solnerex.core.match;
using solnerex.core.match.delorean;
using phoenix.match.delorean.tardis;
using UnityEngine;
using solnerex.core;

namespace phoenix.match
{
  using delorean;
  using data;
  using solnerex.core.rendererManagement;
  
  [RequireComponent(typeof(MatchCommandQueue))]
  public class MatchMessageConsumer : MonoBehaviour
  {
    public bool SequenceLogging;
    private IEnumerator coroutine;

    public string RunningEnumeratorTree
    {
      get { return coroutine != null ? coroutine.GetType().GetTypeTree() : "None"; }
    }

    private IEnumerator Start()
    {
      var queues = MatchQueues.Find();
      var match = phoenix.data.CurrentMatch.Find();
      var queue = GetComponent<MatchCommandQueue>();

      for (;;)
      {
        while (!match.InMatch || match.Resigned)
        {
          yield return null;
        }

        var thisMatchID = match.GameID;
        Delorean delorean = null;

        // Exits once the game ID changes or is cleared below, so one match's messages never run
        // through another match's Delorean.
        while (thisMatchID != null && thisMatchID == match.GameID)
        {
          if (coroutine == null)
          {
            IGameMessage message;
            if (queues.Dequeue(thisMatchID, out message))
            {
              if (delorean == null)
              {
                delorean = DeloreanFactory.Get(queue);
              }
              
              delorean.Enqueue(message, out coroutine);
            }
            else
            {
              yield return null;
            }
          }

          if (coroutine != null)
          {
            if (coroutine.MoveNext())
            {
              // Passes the inner coroutine's yielded value up to Unity, so any wait it requests is
              // honoured.
              yield return coroutine.Current;
            }
            else
            {
              coroutine = null;
            }
          }

          // match quit or resigned, kick out
          if (!match.InMatch || match.Resigned)
          {
            thisMatchID = null;
            delorean = null;
            coroutine = null;
          }
        }
      }
    }
  }
}
