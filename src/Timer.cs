/*
 * Tracks a 15-minute unlock granted by watching an ad. TimerOn stores the current time in
 * PlayerPrefs and slides the panel in. About once a second, Update refreshes the countdown label;
 * once the time has run out, it slides the panel out and locks the scene.
 */
using UnityEngine;
using System.Collections;
using System;

public class Timer : Singleton<Timer>
{

    public DateTime m_TimeWatched;
    int waitMinute = 15;

    float m_SecondsTimer = 0;

    public UILabel timeText;

    public bool m_CurrentlyUnlockedWithAds = false;


    public void SetTimeWatched()
    {
        m_TimeWatched = DateTime.Now;
        PlayerPrefs.SetString("AdsTimer", m_TimeWatched.ToString());
    }

    public bool IsUnlockedWithAds()
    {
        LoadTimer();
        TimeSpan timeSinceWatched = DateTime.Now - m_TimeWatched;
        // With no saved time, LoadTimer falls back to the year 2000, so this returns false.
        return timeSinceWatched.TotalMinutes < waitMinute;
    }

    void Start()
    {


    }

    void EnableAdsTimer(bool value)
    {
        if (value)
        {
            gameObject.SetActive(true);
        }



    }

    public string GetTimeleftString()
    {

        TimeSpan limitTimeMinSec = new TimeSpan(0, waitMinute, 0);
        TimeSpan currentTime = DateTime.Now - m_TimeWatched;

        // Example: 3 minutes 20 seconds after watching, 15:00 minus 3:20 shows 11:40.
        TimeSpan timeleft = limitTimeMinSec - currentTime;

        return timeleft.Minutes.ToString("00") + ":" + timeleft.Seconds.ToString("00");
    }

    void LoadTimer()
    {
        if (PlayerPrefs.HasKey("AdsTimer"))
        {
            m_TimeWatched = DateTime.Parse(PlayerPrefs.GetString("AdsTimer"));
        }
        else
        {
            m_TimeWatched = new DateTime(2000, 1, 1);
        }
    }


    void Update()
    {
        // The counter is reset to zero rather than reduced by one, so checks run slightly more
        // than a second apart.
        if (m_SecondsTimer > 1)
        {
            if (m_CurrentlyUnlockedWithAds)
            {
                timeText.text = GetTimeleftString();
            }




            if (IsUnlockedWithAds() == false && m_CurrentlyUnlockedWithAds)
            {
                m_CurrentlyUnlockedWithAds = false;


                TimerOff();
                JungangJojulja._Instance.LockScene();
            }


            m_SecondsTimer = 0;
        }
        else
            m_SecondsTimer += Time.deltaTime;
    }
    public void TimerOn()
    {
        StartCoroutine(TimerOnCo());
    }

    public void TimerOff()
    {
        StartCoroutine(TimerOffCo());
    }

    IEnumerator TimerOnCo()
    {

        TweenPosition.Begin(gameObject.transform.Find("Timer").gameObject, 0.5f, new Vector3(-515, -339.0f, 0.0f));
        LoadTimer();
        // SetTimeWatched overwrites the time just loaded with now, so each call restarts the full
        // 15 minutes.
        SetTimeWatched();
        m_CurrentlyUnlockedWithAds = true;

        yield return null;

    }

    IEnumerator TimerOffCo()
    {

        TweenPosition.Begin(gameObject.transform.Find("Timer").gameObject, 0.5f, new Vector3(-515, -432, 0.0f));
        yield return null;
    }
}
