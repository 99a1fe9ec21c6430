/*
 * Wraps four Parse Cloud Code functions that store and fetch leaderboard users and weekly results.
 * Each method builds a parameter dictionary, calls the named cloud function, and passes the result
 * to the caller's callback from a continuation chained through OnMainThread and Then. The methods
 * share no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using Parse;
using UnityEngine;

namespace ObreDor.Social
{
    public class ParseServer : MonoBehaviour
    {
        public void SaveUser(LeaderboardUser player, Action<ParseObject> callback)
        {
            // The keys sent to "updateUser" come entirely from LeaderboardUser.Save, so changing
            // that method changes what the cloud function receives.
            Dictionary<string, object> parameters = player.Save();

            ParseCloud.CallFunctionAsync<ParseObject>("updateUser", parameters)
                .OnMainThread()
                .Then(t =>
                {
                    callback.CallCallback(t.Result);
                });
        }

        public void SaveWeeklyResult(string id, int result, Action<ParseObject> callback)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                { "userId", id },
                { "result", result }
            };

            ParseCloud.CallFunctionAsync<ParseObject>("updateWeeklyResult", parameters)
                .OnMainThread()
                .Then(t =>
                {
                    callback.CallCallback(t.Result);
                });
        }

        /// <summary>
        /// Calls the "getUserPrizes" function, sending both the requesting user's id and the ids to
        /// look up.
        /// </summary>
        public void GetWeeklyResult(string id, IEnumerable<string> ids, Action<Dictionary<string, object>> callback)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                { "userId", id },
                { "userIds", ids },
            };

            ParseCloud.CallFunctionAsync<Dictionary<string, object>>("getUserPrizes", parameters)
                .OnMainThread()
                .Then(t =>
                {
                    callback.CallCallback(t.Result);
                });
        }

        public void GetUsers(IEnumerable<string> ids, string orderKey, Action<List<ParseObject>> callback)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                { "userIds", ids },
                { "orderKey", orderKey }
            };

            // The result is requested as List<object> and converted element by element below.
            ParseCloud.CallFunctionAsync<List<object>>("getUsers", parameters)
                .OnMainThread()
                .Then(t =>
                {
                    List<ParseObject> result = new List<ParseObject>();

                    foreach (object obj in t.Result)
                    {
                        // The as cast gives null for any element that is not a ParseObject, so the
                        // output keeps the server's count, for example three items in gives three
                        // out.
                        result.Add(obj as ParseObject);
                    }

                    callback.CallCallback(result);
                });
        }
    }
}
