/*
 * Runs the session countdown and scores drifts each frame from the car controller's drifting and
 * crash flags, using unscaled time throughout. While drifting, points grow with a multiplier that
 * rises with drift time. Once drifting stops for a while, the current run's points are banked into
 * the public totals. A crash hides the drift UI and wipes the unbanked run. finishPoint reads the
 * public fields to build its summary.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DriftCountAndTime : MonoBehaviour
{
    bool drift, crash, lastDrift, wait, iscrash, isfreemode;
    /// <summary>
    /// These hold the running drift state and its three timers, in seconds: 5 s of drifting per
    /// multiplier step, 3 s idle before banking, and 2 s of crash lockout.
    /// </summary>
    float multiple = 1f, waitTime = 3, multipleTime = 5, crashTime = 2, driftPoint, usdt;
    public float maxMultiple = 1f, savedDP, savedDT, oneTimeMaxDrift;
    public float totalTimeFloat = 300f, driftTime;
    RCC_CarControllerV3 rcc;
    public GameObject driftUIObj;
    public Text pointText, multipleText, topCount, timeText;
    public bool cooldownfinish;
    public string newTime;
    public int hour, min, sec, msec, totalTimeINT;
    
    void Start()
    {
        // Needs a PlayMaster on the same GameObject whose rcc field is already assigned when this
        // Start runs.
        rcc = transform.GetComponent<PlayMaster>().rcc;
        totalTimeINT = Mathf.RoundToInt(totalTimeFloat);
        FloatToTime(totalTimeINT);
        timeText.text = newTime;
    }
    void Update()
    {
        // The countdown runs only after cooldownfinish is set from outside and while not in free
        // mode. Because it uses unscaled time, it keeps going if Time.timeScale changes.
        if (isfreemode == false && cooldownfinish == true)
        {
            // Rounding ends the timer once less than half a second remains; for example, 0.4 s
            // rounds to 0. The else branch then runs every frame and calls Finish each time, and
            // finishPoint's own counter makes only the first call count.
            if (Mathf.RoundToInt(totalTimeFloat) > 0)
            {
                totalTimeFloat -= Time.unscaledDeltaTime;
                totalTimeINT = Mathf.RoundToInt(totalTimeFloat);
                FloatToTime(totalTimeINT);
                timeText.text = newTime;
            }
            else
            {
                totalTimeFloat = 0;
                totalTimeINT = Mathf.RoundToInt(totalTimeFloat);
                FloatToTime(totalTimeINT);
                timeText.text = newTime;
                FindObjectOfType<finishPoint>().Finish();
            }
        }
        drift = rcc.driftingNow;
        crash = rcc.crasheOsman;
        usdt = Time.unscaledDeltaTime;


        // A crash hides the drift UI and locks scoring for crashTime seconds; only when that runs
        // out are the unbanked points and the multiplier reset.
        if (crash == true)
        {
            iscrash = true;
            driftUIObj.SetActive(false);
        }
        if (iscrash == true)
        {
            crashTime -= Time.unscaledDeltaTime;
            if (crashTime < 0)
            {
                iscrash = false;
                crashTime = 2;
                lastDrift = false;
                driftPoint = 0;
                multiple = 1;
            }
        }
        else
        {
            if (drift == true && crash == false)
            {
                driftUIObj.SetActive(true);
                // Points grow at 100 per second times the multiplier and are rounded every frame,
                // so the total moves in whole points. At 60 fps with multiple 1, a frame adds
                // about 1.67, so 0 becomes 2.
                driftPoint += multiple * usdt * 100;
                driftPoint = Mathf.Round(driftPoint);
                if (driftPoint > oneTimeMaxDrift)
                {
                    oneTimeMaxDrift = driftPoint;
                }
                driftTime += usdt;
                // multipleTime counts down only while drifting and is not reset between drifts.
                // The multiplier therefore rises after every 5 s of drifting in total and is kept
                // across drifts until a crash sets it back to 1.
                multipleTime -= usdt;

                if (multipleTime < 0)
                {
                    multipleTime = 5;
                    multiple += 1;
                    if (multiple > maxMultiple)
                    {
                        maxMultiple = multiple;
                    }

                    // These achievement calls repeat on every later multiplier step once the
                    // maximum has passed the threshold.
                    if (maxMultiple >= 10)
                    {
                        FindObjectOfType<GPGSManager>().Multiple10xAch();
                    }
                    if (maxMultiple >= 25)
                    {
                        FindObjectOfType<GPGSManager>().Multiple25xAch();
                    }
                }
                lastDrift = true;
                wait = false;
                waitTime = 3;
                multipleText.text = "Multiple : " + multiple.ToString() + "x";
                pointText.text = driftPoint.ToString();
            }
            else
            {
                // After drifting stops, 3 s without a new drift banks the run by moving its points
                // and drift time into savedDP and savedDT. wait stays true afterwards so the same
                // run is not banked twice, and the next drift clears it.
                if (lastDrift == true && wait == false)
                {
                    waitTime -= usdt;

                    if (waitTime < 0)
                    {
                        wait = true;
                        waitTime = 3;
                        savedDP += driftPoint;
                        if (savedDP >= 100000)
                        {
                             FindObjectOfType<GPGSManager>().Drift100kAch();
                        }
                        if (savedDP >= 250000)
                        {
                             FindObjectOfType<GPGSManager>().Drift250kAch();
                        }
                        savedDT += driftTime;
                        driftTime = 0;
                        topCount.text = "TDP : " + savedDP;
                        driftUIObj.SetActive(false);
                        driftPoint = 0;
                    }
                }
            }
            if (crash == true)
            {
                if (lastDrift == true || drift == true)
                {
                    iscrash = true;
                    driftUIObj.SetActive(false);
                    lastDrift = false;
                    driftPoint = 0;
                    multiple = 1;
                }
            }
        }
    }
    /// <summary>
    /// Formats whole seconds as mm:ss; for example, 300 gives 05:00 and 125 gives 02:05, and
    /// minutes past 99 print with more digits.
    /// </summary>
    void FloatToTime(int time)
    {
        min = time / 60;
        sec = time % 60;
        newTime = min.ToString("D2") + ":" + sec.ToString("D2");
    }
}
