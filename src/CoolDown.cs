/*
 * Runs a 3, 2, 1, Go countdown when the scene starts, with EventSys turned off until "Go" so UI
 * input is blocked. At "Go" it sets DriftCountAndTime.cooldownfinish on the same GameObject. A
 * second coroutine clears the text one second later and shows the pause button.
 * WaitForSecondsRealtime ignores Time.timeScale, so the countdown runs even when time is scaled to
 * 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoolDown : MonoBehaviour
{
    public GameObject EventSys;
    public GameObject PauseBtn;
    public Text coolDownText;
   
    public float coolDownTimer = 4f;
    public float goCDT = 1f;//GO texti bu zaman sonra silinecek.

    private void Start()
    {
        EventSys.SetActive(false);
        StartCoroutine(Countdown());
    }

    public void Gocdt()
    {
        if (goCDT>0)
        {
            StartCoroutine(GocdtIE());
        }
    }
    IEnumerator Countdown()
    {
        coolDownText.text = "3";
        yield return new WaitForSecondsRealtime(1);
        // coolDownTimer drops by one per step, from 4 to 1.
        coolDownTimer--;
        coolDownText.text = "2";
        yield return new WaitForSecondsRealtime(1);
        coolDownTimer--;
        coolDownText.text = "1";
        yield return new WaitForSecondsRealtime(1);
        coolDownTimer--;
        coolDownText.text = "Go";
        EventSys.SetActive(true);
        goCDT = 1;
        // Needs a DriftCountAndTime component on this GameObject. Without one, GetComponent
        // returns null and this line throws.
        transform.GetComponent<DriftCountAndTime>().cooldownfinish = true;
        Gocdt();
    }
    IEnumerator GocdtIE()
    {
        yield return new WaitForSecondsRealtime(1);
        // Brings goCDT from 1 to 0, so a later Gocdt call starts no second clear.
        goCDT--;
        coolDownText.text = string.Empty;
        PauseBtn.SetActive(true);
    }
}
