/*
 * Story mission marker. A click first checks the prerequisites; if any are unmet, it shows them in
 * an error window and leaves the current pick unchanged. Otherwise it stores the pick and opens
 * the story window.
 */
using UnityEngine;

/// <summary>
/// Выбор миссии
/// </summary>
public class MapPickElementMission : MapPickElement
{
    public string AvatarResoucePath;

    public string DescriptionLocalKey;

    // Обработка нажатия на кнопку начала гонки
    public override void OnClick ()
    {
        MissionPrerequsite prerequisite = pickRaceMode.prerequisite;
        if (!prerequisite.IsPrerequisiteCompleted())
        {
            WindowError.ShowPrerequisites(prerequisite);
            return;
        }
        Race.pickRaceMode = this.pickRaceMode;
        ME.Windows.Show(ME.Windows.WindowType.SelectMissionStory);
    }
}
