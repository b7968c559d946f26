/*
 * Keeps timers due at game-clock times; AddTimer schedules an action, RemoveTimer drops every
 * timer holding that delegate, and Update, called each frame, fires the due ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timers on the game clock; MainMono calls Update each frame.
/// </summary>
public class Scheduler
{
    public static Scheduler Instance
    {
        get
        {
            return SingleInstance<Scheduler>.instance;
        }
    }

    class Timer
    {
        public float time;
        public float interval;
        public bool repeat;
        public Action action;
    }
    List<Timer> timers = new List<Timer>();

    public void AddTimer(float seconds, bool repeat, Action action)
    {
        timers.Add(new Timer { time = Time.time + seconds, interval = seconds, repeat = repeat, action = action });
    }

    public void RemoveTimer(Action action)
    {
        timers.RemoveAll(item => item.action == action);
    }

    public void Update()
    {
        // Walks a copy, so actions may add or remove timers; a timer added during this pass waits
        // until the next frame.
        foreach (Timer timer in timers.ToArray())
        {
            // A timer removed by an earlier action this frame does not run.
            if (Time.time >= timer.time && timers.Contains(timer))
            {
                if (timer.repeat)
                {
                    // Advancing from the due time, not the current time, keeps the schedule from
                    // drifting: with interval 2, a timer due at 10 that fires at 10.5 is next due
                    // at 12.
                    timer.time += timer.interval;
                }
                else
                {
                    timers.Remove(timer);
                }
                timer.action();
            }
        }
    }
}
