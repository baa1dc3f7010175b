/*
 * Sends every queued scoreboard event for one account, but only while the platform token is valid.
 * The queue is a JSON dictionary in PlayerPrefs mapping event name to delta to repeat count, the
 * layout RecordScoreboardEvent writes.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.platform.providers;
using UnityEngine;

namespace platformCore.scoreboard{
    public class FlushScoreboardEvents : Command{
        private string account;

        public FlushScoreboardEvents(string account){
            this.account = account;
        }

        protected override IEnumerator execute(){
            if (PlatformProvider.Token.IsValid()){
                var provider = Finder.FindOrThrow<ScoreboardProvider>();
                string key = provider.PrefName + "#" + account;
                var queue = PlayerPrefs.GetString(key, "{}")
                    .Deserialize<Dictionary<string, Dictionary<int, int>>>();
                var failedPosts = new List<IEnumerator>();
                foreach (var evt in queue){
                    foreach (var score in evt.Value){
                        // Each count becomes that many separate posts: an entry "win" with delta 5
                        // and count 2 gives two posts of delta 5 for "win".
                        for (int i = 0; i < score.Value; i++){
                            var post = new PostScoreboardEvent(PlatformProvider.Token, provider.URI, provider.Client, evt.Key, score.Key);
                            yield return post;
                            if (post.Status().Failed){
                                // Failed posts are re-recorded with flushWhenDone false, so
                                // re-queuing them does not start another flush.
                                failedPosts.Add(new RecordScoreboardEvent(evt.Key, score.Key, false));
                            }
                        }
                    }
                }
                // The queue is cleared only after every post was attempted, and before the failed
                // ones are recorded back.
                PlayerPrefs.SetString(key, "{}");
                yield return new ExecuteSerial(failedPosts);
            }
        }
    }
}
