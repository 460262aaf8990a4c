/*
 * Turns hoursArm and minutesArm to the system time and reads DateTime.Now again every second,
 * because UpdateAngles starts Tick and Tick calls UpdateAngles again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Clock : BaneungMulchae
{
    public Transform hoursArm;
    public Transform minutesArm;
    private float seconds;

    private void Start()
    {
        DateTime now = DateTime.Now;

        seconds = now.Minute * 60 + now.Hour * 3600 + now.Second;
        UpdateAngles();
    }

    private void UpdateAngles()
    {
        DateTime now = DateTime.Now;

        seconds = now.Minute * 60 + now.Hour * 3600 + now.Second;

        // The hour is kept fractional so the hour arm moves between marks. At 15:30, seconds is
        // 55800 and hour is 15.5, reduced to 3.5, which gives 105 degrees. The minute is floored
        // to 30, which gives 180 degrees.
        float hour = seconds / 3600;
        float minute = Mathf.Floor((seconds / 60) % 60);

        if (hour > 12) { hour -= 12; }
        float hoursAngle = (hour / 12) * 360;
        float minutesAngle = (minute / 60) * 360;

        Vector3 hoursRot = hoursArm.localEulerAngles;
        Vector3 minutesRot = minutesArm.localEulerAngles;

        hoursArm.localEulerAngles = new Vector3(hoursRot.x, hoursRot.y, hoursAngle);
        minutesArm.localEulerAngles = new Vector3(minutesRot.x, minutesRot.y, minutesAngle);

        StartCoroutine(Tick());
    }

    private IEnumerator Tick()
    {
        yield return new WaitForSeconds(1);
        UpdateAngles();
        yield return 0;
    }
}
