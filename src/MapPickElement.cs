/*
 * A map marker for a race mode. It starts invisible and plays show and hide animations on its icon
 * and description panel. A click stores its race mode as the current pick and opens the mission
 * selection window. Members are virtual so derived markers can change these steps.
 */
using UnityEngine;

/// <summary>
/// Отображение миссии
/// </summary>
public class MapPickElement : MonoBehaviour
{
    public PickRaceMode pickRaceMode;

    public float timeToDisappear;

    public UISprite meSprite;
    public UITexture IconTexture;
    public UIWidget ContainerWidget;
    public UILabel TitleLabel;
    public UILabel DescriptionLabel;
    public MissionDifficultyLine DifficultyLine;

    [HideInInspector]
    public Transform point;

    public virtual void Start()
    {
        meSprite.alpha = 0f;
    }

    public virtual void Appear(bool animate = true, float fill = 1.0f)
    {
        if (animate) {
            meSprite.animation.Play("pickUp");
            ContainerWidget.animation.Play("pickDescDown");
        } else {
            meSprite.animation.Play("pickUp");
            AnimationState state = meSprite.animation["pickUp"];
            state.time = state.length;
            ContainerWidget.animation.Play("pickDescDown");
            AnimationState descState = ContainerWidget.animation["pickDescDown"];
            descState.time = descState.length - 0.05f;
        }
    }

    public virtual void Disappear()
    {
        meSprite.animation.Play("pickDown");
        ContainerWidget.animation.Play("pickDescUp");
    }

    public void deReregisterPoint()
    {
        // Removes this marker's point from the generator's shared collection of used points.
        PickGenerator.used.Remove(point);
    }

    public virtual void Update()
    {

    }

    public virtual void OnClick()
    {
        Race.pickRaceMode = this.pickRaceMode;

        ME.Windows.Show(ME.Windows.WindowType.SelectMissionWindow);
    }
}
