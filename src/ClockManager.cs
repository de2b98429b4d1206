using System;
using UnityEngine;

/// <summary>
/// Waits one hour for the next free ticket. The wait's end is saved, so the wait goes on after the
/// program restarts; OnFinishWait is raised once when it is over.
/// </summary>
public class ClockManager : MonoBehaviour
{
    public event EventsKF.NoParameters OnRestart;
    public event EventsKF.NoParameters OnFinishWait;

    public int waitSeconds = 3600;

    private long m_endTicks;

    private void OnEnable()
    {
        m_endTicks = (long)SerializationManager.ReadFileObject("TicketsClockEnd", 0L);
    }

    private void Update()
    {
        if (m_endTicks > 0 && DateTime.UtcNow.Ticks >= m_endTicks)
        {
            m_endTicks = 0;
            SerializationManager.SaveFile("TicketsClockEnd", m_endTicks);

            if (OnFinishWait != null)
            {
                OnFinishWait();
            }
        }
    }

    public void RestartTime()
    {
        m_endTicks = DateTime.UtcNow.AddSeconds(waitSeconds).Ticks;
        SerializationManager.SaveFile("TicketsClockEnd", m_endTicks);

        if (OnRestart != null)
        {
            OnRestart();
        }
    }

    /// <summary>
    /// The time left as minutes and seconds, or with hours when asked.
    /// </summary>
    public string GetCurrentTime(bool withHours)
    {
        TimeSpan left = TimeSpan.FromTicks(Math.Max(0, m_endTicks - DateTime.UtcNow.Ticks));

        return withHours ? string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds) :
            string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
    }
}
