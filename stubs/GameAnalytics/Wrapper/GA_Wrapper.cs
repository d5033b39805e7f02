// A stand-in for the GameAnalytics SDK's wrapper: the analytics server can't be had, so each event
// is recorded, with its kind and fields in order, in Events and logged.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK.Wrapper
{
    public static class GA_Wrapper
    {
        /// <summary>Every event so far, e.g. "progression:Complete:Level:3:" (a missing field is empty).</summary>
        public static readonly List<string> Events = new List<string>();

        static void Record(string kind, params object[] fields)
        {
            // The fields are joined as text, with enums by name and nulls as empty, so an unused
            // progression03 leaves a trailing colon; the SDK itself builds no such line.
            string line = kind + ":" + string.Join(":", fields);
            Events.Add(line);
            Debug.Log("analytics " + line);
        }

        public static void AddBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
            => Record("business", currency, amount, itemType, itemId, cartType);

        public static void AddBusinessEventWithReceipt(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string store, string signature)
            => Record("business", currency, amount, itemType, itemId, cartType, receipt, store, signature);

        public static void AddDesignEvent(string eventName)
            => Record("design", eventName);

        public static void AddDesignEvent(string eventName, float value)
            => Record("design", eventName, value);

        public static void AddErrorEvent(GAErrorSeverity severity, string message)
            => Record("error", severity, message);

        public static void AddProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03)
            => Record("progression", status, progression01, progression02, progression03);

        public static void AddProgressionEventWithScore(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
            => Record("progression", status, progression01, progression02, progression03, score);

        public static void AddResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
            => Record("resource", flowType, currency, amount, itemType, itemId);
    }
}
