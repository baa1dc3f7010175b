/*
 * Builds a scoreboard query from the constructor's options, performs an HTTP GET against the
 * scoreboard provider and parses the JSON reply into the Scoreboard property with JsonUtility. A
 * failed request stores its ErrorInfo in status; otherwise status stays NONE and Scoreboard holds
 * the result.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.networking.commands;
using solnerex.core.util;
using UnityEngine;
using ErrorInfo = solnerex.core.ErrorInfo;

namespace platformCore.scoreboard{
    public class FetchScoreboard: Command, IFailable {
        private bool global;
        private int top;
        private int number;
        private AccountID relativeTo;
        private AccountID[] friends;
        private ErrorInfo status = ErrorInfo.NONE;

        /// <summary>
        /// Null until a successful response has been parsed.
        /// </summary>
        public Scoreboard Scoreboard { get; private set; }

        public FetchScoreboard(bool global, int top, int number, AccountID relativeTo, AccountID[] friends) {
            this.global = global;
            this.top = top;
            this.number = number;
            this.relativeTo = relativeTo;
            this.friends = friends;
        }

        protected override IEnumerator execute() {
            ScoreboardProvider provider = Finder.FindOrThrow<ScoreboardProvider>();
            // For example top=10, number=5, a relativeTo account and friends A and B give
            // "top=10&n=5&relative=<account>&friends=A,B"; the optional parts are added only when
            // non-null.
            string query = "top=" + top + "&n=" + number;
            if (relativeTo != null) {
                query += "&relative=" + relativeTo;
            }

            if (friends != null) {
                query += "&friends=" + friends.JoinString(",");
            }

            string url = provider.URI + "/scoreboard/v1/";
            // A global scoreboard leaves the client name out of the path; otherwise the path is
            // ".../scoreboard/v1/<client>/scores".
            if (!global) {
                url += provider.Client;
            }

            url += "/scores";
            yield return new HttpGetRequest(url + "?" + query)
                .ThenMaybe(request => {
                    Scoreboard = JsonUtility.FromJson<Scoreboard>(request.Response);
                })
                .OrElse(failure => status = failure);
        }

        public ErrorInfo Status() {
            return status;
        }

        bool IFailable.Completed => base.Completed;
    }
}
