/*
 * Shows a title-and-description popup, then hides it three seconds later; Awake publishes the live
 * window in Instance and OnDestroy clears it.
 */
using UnityEngine;

public class AchievementWindow : MonoBehaviourExt
{
    public static AchievementWindow Instance { get; private set; }
    public Showable achievementShowable;
    public UILabel titleLabel;
    public UILabel descriptionLabel;

    void Awake()
    {
        Instance = this;
    }

    protected virtual void OnDestroy()
    {
        Instance = null;
    }

    public void ShowAchievement(string title, string description)
    {
        // Null or empty arguments keep whatever text the label already holds.
        if (!string.IsNullOrEmpty(title))
            titleLabel.text = title;
        if (!string.IsNullOrEmpty(description))
            descriptionLabel.text = description;
        achievementShowable.Show();
        // Cancels an earlier pending hide so repeated calls restart the three-second timer.
        StopAllCoroutines();
        StartCoroutine(WaitAndCall(3.0f, () => achievementShowable.Hide()));
    }

    [ContextMenu("Test")]
    void Test()
    {
        ShowAchievement(null,null);
    }
}
