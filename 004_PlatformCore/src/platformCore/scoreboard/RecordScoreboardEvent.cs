/*
 * Adds one occurrence of an event and delta to the current account's queued scoreboard counts in
 * PlayerPrefs, then by default flushes queues. For example a stored {"win":{5:1}} becomes
 * {"win":{5:2}} after recording "win" with delta 5.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using UnityEngine;

namespace platformCore.scoreboard{
    public class RecordScoreboardEvent : Command{
        private string evt;
        private int delta;

        private bool flushWhenDone;

        public RecordScoreboardEvent(string evt, int delta, bool flushWhenDone = true){
            this.evt = evt;
            this.delta = delta;
            this.flushWhenDone = flushWhenDone;
        }

        protected override IEnumerator execute(){
            var provider = Finder.FindOrThrow<ScoreboardProvider>();
            string key = provider.PrefName + "#" + provider.CurrentAccount;
            var queue = PlayerPrefs.GetString(key, "{}")
                .Deserialize<Dictionary<string, Dictionary<int, int>>>();
            // Missing event and delta entries are created first so the increment below starts from
            // 0.
            if (!queue.ContainsKey(evt)){
                queue[evt] = new Dictionary<int, int>();
            }
            if (!queue[evt].ContainsKey(delta)){
                queue[evt][delta] = 0;
            }
            queue[evt][delta]++;
            PlayerPrefs.SetString(key, queue.ToJSON());
            if (flushWhenDone){
                // Flushes the queue stored under the empty account name, then the current
                // account's queue.
                yield return new FlushScoreboardEvents(string.Empty);
                yield return new FlushScoreboardEvents(provider.CurrentAccount);
            }
        }
    }
}
