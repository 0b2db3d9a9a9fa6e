/*
 * Measures elapsed match time and ends the match at a time limit. Create must be followed by
 * Initialize, which hooks StartTimer and StopTimer to the StartMatch and EndMatch events, so
 * EventManager must already exist. GameManager calls UpdateTimer each frame; it adds the frame
 * time while the timer runs and fires EndMatch once the time passes a positive limit.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class TimeManager
{
    private static TimeManager _instance;

    public static void Create()
    {
        _instance = new TimeManager();
    }

    public static TimeManager Instance()
    {
        Assert.IsNotNull(_instance);
        return _instance;
    }

    private bool TimerStarted = false;
    private float Timer = 0f;
    /// <summary>
    /// -1 means no time limit; Initialize keeps this value when given 0 or less.
    /// </summary>
    private float GameTimer = -1f;

    public void Initialize(float parGameTime)
    {
        TimerStarted = false;

        EventManager.Instance().StartMatch.AddListener(StartTimer);
        EventManager.Instance().EndMatch.AddListener(StopTimer);

        if(parGameTime > 0f)
            GameTimer = parGameTime;
    }

    public float GetTimer() => Timer;

    public void StartTimer()
    {
        Timer = 0f;
        TimerStarted = true;
    }

    public void UpdateTimer(float parTimeDeltaTime)
    {
        // For example, with a limit of 120, a frame that takes Timer to 120.01 fires EndMatch.
        if (TimerStarted)
            Timer += parTimeDeltaTime;

        // Set to negative if infinite loop
        if (GameTimer > 0f && Timer > GameTimer)
            EventManager.Instance().EndMatch.Invoke();
    }

    public void StopTimer()
    {
        TimerStarted = false;
    }
}
