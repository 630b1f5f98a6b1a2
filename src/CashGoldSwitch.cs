/*
 * Switches a purchase panel between its gold and cash views, and switches between that panel and
 * the menu. OpenCash and OpenGold set both toggles and both views directly, so the visible view
 * matches the requested tab even if toggle listeners also call Gold or Cash.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashGoldSwitch : MonoBehaviour
{
    public GameObject GoldObj,CashObj, Purchsase, Menu;
    public Toggle GoldTog,CashTog;


    public void Gold()
    {
        GoldObj.SetActive(true);
        CashObj.SetActive(false);
    }
    public void Cash()
    {
        GoldObj.SetActive(false);
        CashObj.SetActive(true);
    }
    public void OpenCash()
    {
        Menu.SetActive(false);
        // Setting isOn notifies the toggle's listeners, unlike SetIsOnWithoutNotify, so the
        // objects are set again below.
        CashTog.isOn = true;
        GoldTog.isOn = false;
        Purchsase.SetActive(true);
        CashObj.SetActive(true);
        GoldObj.SetActive(false);
    }
    public void OpenGold()
    {
        Menu.SetActive(false);
        GoldTog.isOn = true;
        CashTog.isOn = false;
        Purchsase.SetActive(true);
        GoldObj.SetActive(true);
        CashObj.SetActive(false);
    }
    public void BackToMenu()
    {
        Purchsase.SetActive(false);
        Menu.SetActive(true);
    }
}
