// A stand-in for the part of the GameAnalytics SDK that is not in src/: the entry point the scripts
// call and the enums. It hands on to src's GA_Progression facade.
using GameAnalyticsSDK.Events;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete }

    public enum GAErrorSeverity { Error }

    public enum GAResourceFlowType { Source }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
            => GA_Progression.NewEvent(progressionStatus, progression01);

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
            => GA_Progression.NewEvent(progressionStatus, progression01, progression02);

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
            => GA_Progression.NewEvent(progressionStatus, progression01, progression02, score);
    }
}
