/*
 * Loads the saved control mode and steering sensitivity, sets the matching toggle and slider, and
 * applies both to the RCC_Settings singleton. The toggle handlers save a new mode and reapply it.
 * The slider handler saves and applies the sensitivity.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlSettings : MonoBehaviour
{
    /// <summary>
    /// 0 is accelerometer steering, 1 turns off both accelerometer and steering-wheel input, and 2
    /// is steering-wheel input.
    /// </summary>
    public int ControlID;

    public int controlTLength;
    public Toggle[] controlT;

    public Slider Sensitivity;
    public float SliderValue = 2f;
    void Start()
    {
        ControlID = PlayerPrefs.GetInt("_ControlSettingsID");

        controlTLength = controlT.Length;

        // Any ID other than 0 or 1 turns on the third toggle. ConSet, however, changes
        // RCC_Settings only for IDs 0 to 2.
        if (ControlID == 0)
        {
            controlT[0].isOn = true;
        }
        else if (ControlID == 1)
        {
            controlT[0].isOn = false;
            controlT[1].isOn = true;
        }
        else
        {
            controlT[0].isOn = false;
            controlT[1].isOn = false;
            controlT[2].isOn = true;
        }

        // GetFloat returns 0 for a missing key, so 0 is taken as unset. A stored 0 is therefore
        // replaced by the default 2 and saved.
        if (PlayerPrefs.GetFloat("_SenSliderValue") == 0)
        {
            SliderValue = 2;
            Sensitivity.value = SliderValue;
            PlayerPrefs.SetFloat("_SenSliderValue", SliderValue);
        }
        else
        {
            SliderValue = PlayerPrefs.GetFloat("_SenSliderValue");
            Sensitivity.value = SliderValue;
        }
        // Runs after loading so RCC_Settings matches the saved values even if no toggle or slider
        // event fires.
        ConSet();
        SensitivitySet();
    }


    /// <summary>
    /// chng is not read, so turning the toggle off also selects this mode.
    /// </summary>
    public void AccelerometerCon(bool chng)
    {
        ControlID = 0;
        PlayerPrefs.SetInt("_ControlSettingsID", ControlID);
        ConSet();
    }
    public void ButtonCon(bool chng)
    {
        ControlID = 1;
        PlayerPrefs.SetInt("_ControlSettingsID", ControlID);
        ConSet();
    }
    public void SteerCon(bool chng)
    {
        ControlID = 2;
        PlayerPrefs.SetInt("_ControlSettingsID", ControlID);
        ConSet();
    }

    public void ConSet()
    {
        if (ControlID == 0)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = true;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }
        else if (ControlID == 1)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }
        else if (ControlID == 2)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
        }

    }

    public void SensitivitySet()
    {
        RCC_Settings.Instance.gyroSensitivity = SliderValue;
        PlayerPrefs.SetFloat("_SenSliderValue", SliderValue);
    }


    /// <summary>
    /// Copies the slider's value first, because SensitivitySet applies and saves the field and not
    /// the slider.
    /// </summary>
    public void SliderValueSet()
    {
        SliderValue = Sensitivity.value;
        SensitivitySet();
    }
}
