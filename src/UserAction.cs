/*
 * A configurable achievement or mission goal whose progress is advanced by a checker chosen from
 * its type. UpdateProgress asks that checker whether the requirement is met and, if so, moves the
 * status from Active to Done, raising StatusChangedEvent. The checker writes Progress, which
 * raises ProgressChangedEvent.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class UserAction : SerializableClass
{
    private IUserActionChecker actionChecker;

    public string id;
    public UserActionCheckerType type;
    public UserActionCategory category;
    public int requirement;

    [Header("For google play")]
    public string achievementKey = string.Empty;
    [SerializeField]
    private int progress;
    [Header("Localization key. If empty, uses id")]
    public string descriptionKey;
    public event Action<UserAction> ProgressChangedEvent;
    public event Action<UserAction> StatusChangedEvent;
    UserActionStatus status;

    public IUserActionChecker ActionChecker
    {
        get
        {
            // The checker is resolved and cached on first use; a type with no checker throws
            // NotImplementedException here.
            if (actionChecker == null)
            {
                actionChecker = UserActionsManager.CheckerForType(type);
            }
            return actionChecker;
        }
    }

    public UserAction Clone()
    {
        // Copies configuration only; progress, status, events and the cached checker start fresh.
        return new UserAction() {id = id, type = type, category = category, requirement = requirement, achievementKey = achievementKey, descriptionKey = descriptionKey};
    }

    public string Description
    {
        get
        {
            string description = string.IsNullOrEmpty(descriptionKey) ? Localization.Get(id) : Localization.Get(descriptionKey);
            // The requirement fills the {0} slot, so a text "Win {0} races" with requirement 5
            // reads "Win 5 races".
            return string.Format(description, requirement);
        }
    }

    public string DescriptionDesc
    {
        get
        {
            // Looks up the same key with "Desc" appended, so "race" becomes "raceDesc".
            string description = string.IsNullOrEmpty(descriptionKey) ? Localization.Get(id+"Desc") : Localization.Get(descriptionKey+"Desc");
            return string.Format(description, requirement);
        }
    }

    public int Progress
    {
        get { return progress; }
        set
        {
            progress = value;
            if (ProgressChangedEvent != null)
                ProgressChangedEvent(this);
        }
    }

    public void Reset()
    {
        ActionChecker.Reset(this);
    }

    public UserActionStatus Status
    {
        get { return status; }
        private set
        {
            status = value;
            if (StatusChangedEvent != null)
            {
                StatusChangedEvent(this);
            }
        }
    }

    public void UpdateStatusSilent(UserActionStatus status)
    {
        // Sets the status without raising StatusChangedEvent.
        this.status = status;
    }

    public void UpdateProgress(int count)
    {
        // Only active actions advance; once an action is Done, further counts are ignored.
        if (Status != UserActionStatus.Active)
            return;
        if (ActionChecker.UpdateProgress(this, count))
            Status = UserActionStatus.Done;
    }
}
