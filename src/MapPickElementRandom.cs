using UnityEngine;

/// <summary>
/// Отображение случайной миссии
/// </summary>
public class MapPickElementRandom : MapPickElement
{
    public UISprite ProgressSprite;

    // Флаг, опредлеляющий надо ли вести счет времени
    protected bool shouldCounttime;

    // Время нахождения элемента на карте
    protected float timer = 5.0f;

    public override void Appear(bool animate = true, float fill = 1.0f)
    {
        base.Appear(animate, fill);

        ProgressSprite.color = DifficultyLine.sprite.color;

        shouldCounttime = true;

        // fill is the share of lifetime left, for example 0.5 with 10 s gives 5 s and a half-full
        // bar.
        timer = this.timeToDisappear * fill;
        this.ProgressSprite.fillAmount = this.timer / this.timeToDisappear;
    }

    public override void Disappear()
    {
        base.Disappear();
        this.shouldCounttime = false;
    }

    // Update is called once per frame
    public override void Update ()
    {
        if (shouldCounttime) {
            // Scaled time, so the countdown stops while paused.
            this.timer -= Time.deltaTime;
            if (this.timer <= 0.0f) {
                Disappear();
            } else {
                UpdateProgressGUI(this.timer / this.timeToDisappear);
            }
        }
    }

    private void UpdateProgressGUI(float percent)
    {
        ProgressSprite.fillAmount = percent;
    }
}
