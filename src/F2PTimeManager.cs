/*
 * Keeps a count of picks, capped by a capacity, and adds one pick every PICK_TIME seconds counted
 * from timeStamp. Each change to the count resets timeStamp to the current unbiased time. A
 * coroutine started in Start polls twice a second, adds picks that are due and raises OnTick.
 * Changes to the count or the capacity raise their events and mark the object for saving. On
 * pause, a local notification is scheduled for when the tank will be full. On every resume except
 * the first, saved state is reloaded and the time spent away is turned into picks.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Manages user's time and picks regeneration
/// </summary>
public class F2PTimeManager : SaveableMonobehaviour, IF2PTimeManager
{
    /// <summary>
    /// Seconds per pick, so ten missing picks take 6000 seconds to refill.
    /// </summary>
    public const int PICK_TIME = 600;
    public static Price Cost = new Price(0, 12);

    [SerializeField] private ObscuredInt size = 10;
    [SerializeField] private ObscuredInt current = 10;
    [SerializeField] private DateTime timeStamp = DateTime.MinValue;
    private static bool firstTime = true;

    /// <summary>
    /// Event fired when current picks count changes
    /// </summary>
    public event Action<IF2PTimeManager> OnPickChanged;
    /// <summary>
    /// Event fired when picks capacity changes
    /// </summary>
    public event Action<IF2PTimeManager> OnPickSizeChanged;
    public event Action<IF2PTimeManager> OnTick;

    public ObscuredInt Size
    {
        get { return size; }
        private set
        {
            if (size == value) return;
            size = value;
            OnPickSizeChanged.CallCallback(this);
            MarkAsChanged();
        }
    }

    public ObscuredInt Value
    {
        get { return current; }
        private set
        {
            // Counts above Size are cut off, and timeStamp restarts only when the stored count
            // actually changes.
            value = Mathf.Clamp(value, 0, Size);
            if (current == value) return;
            current = value;
            timeStamp = UnbiasedTime.Instance.Now();
            OnPickChanged.CallCallback(this);
            MarkAsChanged();
        }
    }

    public bool Use(int count)
    {
        if (!CanUse(count)) return false;
        Value = Value - count;
        return true;
    }

    public bool CanUse(int count)
    {
        return Value >= count;
    }

    public void AddPick(int count = 1)
    {
        Value += count;
    }

    public void FillPicks()
    {
        Value = Size;
    }

    public void IncreaseSize(int count = 1)
    {
        Size += count;
        Value = Size;
    }

    public string RemainingTime(string defaultKey)
    {
        if (Value == Size) return Localization.Get(defaultKey);
        int tick = SecondsRemained();
        return string.Format(Localization.Get("FuelNextKey"), (tick / 60).ToString("D2"), (tick % 60).ToString("D2"));
    }

    private void Start()
    {
        StartCoroutine(TickTime());
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    private int SecondsRemained()
    {
        // Seconds until the next pick, never negative: 200 seconds after timeStamp this gives 400.
        return Mathf.Max(0, (int)(PICK_TIME - (UnbiasedTime.Instance.Now() - timeStamp).TotalSeconds));
    }

    private int SecondsToFullTank()
    {
        // Example: Size 10, Value 7 and 100 seconds left on the current pick give 100 + 2 * 600 =
        // 1300 seconds.
        return Value >= Size ? 0 : SecondsRemained() + (Size - Value - 1) * PICK_TIME;
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            OnApplicationQuit();
        }
        else if (firstTime)
        {
            firstTime = false;
        }
        else
        {
            LoadFromLocal();
        }
    }

    private void OnApplicationQuit()
    {
        SchedulePush();
    }

    private void SchedulePush()
    {
        string pushName = Localization.Get("FuelFullKey");
        int secondsToFullTank = SecondsToFullTank();
        DataModel.pushNotification.ScheduleLocalNotification(pushName, secondsToFullTank);
    }

    private IEnumerator TickTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (Value >= Size) 
            {
                continue;
            }

            int secondsRemained = SecondsRemained();
            if (secondsRemained <= 0) 
            {
                // SecondsRemained never goes below zero, so this always adds exactly one pick, and
                // the Value setter then restarts the timer.
                int picks = Mathf.Abs(secondsRemained / PICK_TIME) + 1;
                AddPick(picks);
            }

            OnTick.CallCallback(this);
        }
    }

    private void UpdateTimeValues()
    {
        int secondsPassed = (int)(UnbiasedTime.Instance.Now() - timeStamp).TotalSeconds;
        int availPicks = Math.Max(secondsPassed / PICK_TIME, 0);
        // Writes the field directly, which skips the Value setter and its timestamp reset.
        current = Mathf.Clamp(current + availPicks, 0, Size);
        // Keeps the unfinished part of a period: 1500 seconds away adds 2 picks and backdates
        // timeStamp by 300 seconds, so the next pick comes 300 seconds later.
        timeStamp = UnbiasedTime.Instance.Now().AddSeconds(-secondsPassed % PICK_TIME);
        OnPickChanged.CallCallback(this);
        MarkAsChanged();
    }

    public override void LoadFromLocal()
    {
        base.LoadFromLocal();
        UpdateTimeValues();
    }
}
