/*
 * Pays out the reward for a finished run from the totals in DriftCountAndTime. Finish shows the
 * summary, stores any higher best multiplier or drift-point value in PlayerPrefs and reports it to
 * GPGSManager. The player then either calls WatchAdd, which credits double coins and money and
 * sets x2bool, or goes straight to NotWatchAdd. NotWatchAdd pays the single reward only while
 * x2bool is still false, then restores the time scale and loads scene 0.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// End-of-run summary and reward payout. finishCount guards Finish so the summary is built only
/// once, whether it is reached from the trigger or from the timer.
/// </summary>
public class finishPoint : MonoBehaviour
{
    public GameObject FinishPanel, x2obj;
    public DriftCountAndTime drift;

    public Text TotalDriftTime, TotalTime, MaxMultiple, TotalDriftPoint, OneTimeMax, EarnedCash, EarnedGold;
    
    int min;
    int sec;
    int finishCount;
    String ToTimeString;
    bool x2bool;

    // Start is called before the first frame update
    void Start()
    {
        drift = FindObjectOfType<DriftCountAndTime>();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Unity names instantiated copies with a (Clone) suffix, so only an object instantiated
        // from one named Collider ends the run here.
        if (other.name == "Collider(Clone)")
        {
            Finish();
        }
    }

    public void Finish()
    {
        if (finishCount == 0)
        {
            finishCount++;
            FinishPanel.SetActive(true);
            // totalTimeFloat is the countdown's remaining time, so a run that ran out shows 00:00.
            FloatToTime(drift.totalTimeFloat);
            TotalTime.text = "Total Time : " + ToTimeString;
            FloatToTime(drift.savedDT);
            TotalDriftTime.text = "Total Drift Time : " + ToTimeString;

            MaxMultiple.text = "Max Multiple : " + Mathf.RoundToInt(drift.maxMultiple);
            // Bests are compared as rounded whole numbers; for example, a savedDP of 12345.6 is
            // stored as 12346.
            if (Mathf.RoundToInt(drift.maxMultiple) > PlayerPrefs.GetInt("MaxSavedMultiple"))
            {
                PlayerPrefs.SetInt("MaxSavedMultiple", Mathf.RoundToInt(drift.maxMultiple));
                FindObjectOfType<GPGSManager>().SetMaxMultiple(Mathf.RoundToInt(drift.maxMultiple));
            }

            TotalDriftPoint.text = "Total Drift Point : " + Mathf.RoundToInt(drift.savedDP);
            if (Mathf.RoundToInt(drift.savedDP) > PlayerPrefs.GetInt("MaxSavedDriftPoint"))
            {
                PlayerPrefs.SetInt("MaxSavedDriftPoint", Mathf.RoundToInt(drift.savedDP));
                FindObjectOfType<GPGSManager>().SetMaxDrift(Mathf.RoundToInt(drift.savedDP));
            }

            OneTimeMax.text = "One Time Max Drift Point : " + Mathf.RoundToInt(drift.oneTimeMaxDrift);
            
            // Coins are savedDP/500 times the best multiplier, and gold is the rounded multiplier,
            // so 25000 points at 3x give 150 coins and 3 gold. NotWatchAdd and WatchAdd repeat
            // this formula when paying.
            float earnedCoin = (drift.savedDP / 500) * drift.maxMultiple;
            EarnedCash.text = Mathf.RoundToInt(earnedCoin).ToString();
            EarnedGold.text = Mathf.RoundToInt(drift.maxMultiple).ToString();


        }
    }
    
    public void NotWatchAdd()
    {
        if (x2bool == false)
        {
            float earnedcoin = (drift.savedDP / 500) * drift.maxMultiple;
            int cointotal = PlayerPrefs.GetInt("_coin");
            cointotal += Mathf.RoundToInt(earnedcoin);
            PlayerPrefs.SetInt("_coin", cointotal);
            PlayerPrefs.SetInt("_money", PlayerPrefs.GetInt("_money") + Mathf.RoundToInt(drift.maxMultiple));
            // Time.timeScale carries across scene loads, so it is set back to 1 before returning
            // to scene 0.
            Time.timeScale = 1f;
            SceneManager.LoadScene(0);
        }
        else
        {
            Time.timeScale = 1f;
            SceneManager.LoadScene(0);
        }

    }
    
    public void WatchAdd()
    {
        // Pays double the Finish figures: the 25000-point, 3x example gives 300 coins and 6 added
        // to _money. This method does not leave the scene, so NotWatchAdd still has to be called.
        float earnedcoin = (drift.savedDP / 500f) * drift.maxMultiple * 2f;
        int cointotal = PlayerPrefs.GetInt("_coin");
        cointotal += Mathf.RoundToInt(earnedcoin);
        PlayerPrefs.SetInt("_coin", cointotal);
        PlayerPrefs.SetInt("_money", PlayerPrefs.GetInt("_money") + (Mathf.RoundToInt(drift.maxMultiple)*2));
        x2bool = true;
        x2obj.SetActive(false);
    }

    void FloatToTime(float time)
    {
        // Rounds to whole seconds before the same mm:ss split as DriftCountAndTime, so 59.6 s
        // shows 01:00.
        int seconds = Mathf.RoundToInt(time);
        min = seconds / 60;
        sec = seconds % 60;
        ToTimeString = min.ToString("D2") + ":" + sec.ToString("D2");
    }
}
