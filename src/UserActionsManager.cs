/*
 * Owns the persistent achievement list and a mission counter, and feeds gameplay events into both
 * these achievements and the current race mode's mission goals. RegisterEvent advances each action
 * in the reported category and reports and announces each completion. Start subscribes to race
 * changes, so every new race resets per-race progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserActionsManager : SaveableMonobehaviour
{
    public static bool showLoginToGP;
    /// <summary>
    /// The checkers hold no state, so every action of a type shares one instance.
    /// </summary>
    public static IUserActionChecker oneRaceMaxChecker = new UserActionCheckerOneRace();
    public static IUserActionChecker sumRaceMaxChecker = new UserActionCheckerSum();
    public static IUserActionChecker oneRaceSumChecker = new UserActionCheckerSumOneRace();
    [SerializeField]
    private int missionIndex;
    [SerializeField]
    List<UserAction> userActions = new List<UserAction>();

    public int MissionIndex
    {
        get { return missionIndex; }
    }

    public void IncreaseMission(int i = 1)
    {
        missionIndex += i;
        MarkAsChanged();
    }

    public void RegisterEvent(UserActionCategory action, int count)
    {
        // Tutorial scenes record no progress at all.
        if (Constants.Scenes.IsTutorial()) return;
        foreach (UserAction userAction in userActions)
        {
            // A true result means this call moved the action from Active to Done, so each
            // achievement is reported and announced once.
            if (UpdateProgress(userAction, action, count))
            {
                GameAnalyticsEvents.ReportAchievement(userAction);
                MarkAsChanged();
                SocialPlayer.TryToReport(userAction.achievementKey);
                ShowAchievementWindow("AchievementKey", userAction.Description);
                showLoginToGP = true;
            }
        }
        // Mission goals of the current race mode only show a window; they are not reported, do not
        // mark state changed and do not set the login prompt flag.
        if (Race.pickRaceMode != null)
        {
            List<UserAction> actions = Race.pickRaceMode.userAction;
            foreach (UserAction userAction in actions)
            {
                if (UpdateProgress(userAction, action, count))
                {
                    ShowAchievementWindow("MissionCompletedKey", userAction.DescriptionDesc);
                }
            }
        }
    }

    private void ShowAchievementWindow(string localizationTitle, string text)
    {
        AchievementWindow window = AchievementWindow.Instance;
        if (window != null)
        {
            window.ShowAchievement(Localization.Get(localizationTitle), text);
        }
    }

    bool UpdateProgress(UserAction userAction, UserActionCategory category, int count)
    {
        if (userAction.category != category)
            return false;
        // Completion is detected by comparing the status before and after, since
        // UserAction.UpdateProgress returns nothing.
        UserActionStatus oldStatus = userAction.Status;
        userAction.UpdateProgress(count);
        return oldStatus != userAction.Status;

    }

    public void UpdateActions()
    {
        foreach (UserAction userAction in userActions)
        {
            // Re-sends every bought or done achievement key to the social player; active ones are
            // skipped.
            if (userAction.Status == UserActionStatus.Bought || userAction.Status == UserActionStatus.Done)
                SocialPlayer.TryToReport(userAction.achievementKey);
        }
    }

    public static IUserActionChecker CheckerForType(UserActionCheckerType type)
    {
        switch (type)
        {
            case UserActionCheckerType.OneRaceMax:
                return oneRaceMaxChecker;
            case UserActionCheckerType.Sum:
                return sumRaceMaxChecker;
            case UserActionCheckerType.SumOneRace:
                return oneRaceSumChecker;
            default:
                // Unknown types throw, which surfaces the first time an action reads its
                // ActionChecker.
                throw new NotImplementedException("Action for that type is not implemented");
        }
    }

	void Start ()
	{
        DataModel.RaceManager.RaceChanged += RaceManagerOnRaceChanged;
        DontDestroyOnLoad(this.gameObject);
    }

    void RaceManagerOnRaceChanged(RaceManager raceManager, Race race)
    {
        Reset();
    }

    void Reset()
    {
        // Each checker decides what a reset means; summed achievements keep their totals.
        foreach (UserAction userAction in userActions)
        {
            userAction.Reset();
        }
        if (Race.pickRaceMode != null)
        {
            foreach (UserAction raceModeAction in Race.pickRaceMode.userAction)
            {
                // Mission goals return to Active without raising StatusChangedEvent, so they can
                // complete again in this race.
                raceModeAction.UpdateStatusSilent(UserActionStatus.Active);
                raceModeAction.Reset();
            }
        }
    }
}
