/*
 * Reports a crashed-last-time flag, a rate-us suppression flag and two int look radii;
 * ResetCrashFlag is its only method.
 */
namespace Planet.Service.CrashWatcher
{
    public interface ICrashWatcherService
    {
        bool CrashedLastTime { get;}

        bool DontShowRateUs { get; }

        int StartLookRadius { get; }

        int FinalLookRadius { get; }

        void ResetCrashFlag();
    }
}
