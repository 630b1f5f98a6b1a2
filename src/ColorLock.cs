/*
 * Keeps per-car lock flags and a chosen index for car colour, wheel colour and smoke colour, all
 * stored in PlayerPrefs under keys that end with carID. Awake loads them, so carID must hold its
 * value before Awake. The three setters save only their index, while SetColorLock writes all
 * arrays and indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorLock : MonoBehaviour
{

    public bool[] CarLock, WheelLock,SmokeLock;

    public int[] CarPrice, WheelPrice,SmokePrice;


    public int carID, CarLockIndex, WheelLockIndex, SmokeLockIndex;

    private void Awake()
    {
        // Runs before the index reads below, so a first-open car index written there is the one
        // read back.
        FirstOpen();

        if (PlayerPrefsX.GetBoolArray("CarColorLock." + carID.ToString()).Length == 0)//ilk aciliste global arraylara kaydettircez.
        {
            PlayerPrefsX.SetBoolArray("CarColorLock." + carID.ToString(), CarLock);

        }
        else if (PlayerPrefsX.GetBoolArray("CarColorLock." + carID.ToString()).Length == CarLock.Length)
        {
            PlayerPrefsX.GetBoolArray("CarColorLock." + carID.ToString()).CopyTo(CarLock, 0);
        }
        // GetInt returns 0 for a missing key, which matters for the wheel and smoke indices
        // because FirstOpen does not seed them.
        CarLockIndex = PlayerPrefs.GetInt("CarColorLockIndex." + carID.ToString());



        if (PlayerPrefsX.GetBoolArray("WheelColorLock." + carID.ToString()).Length == 0)//ilk aciliste global arraylara kaydettircez.
        {
            PlayerPrefsX.SetBoolArray("WheelColorLock." + carID.ToString(), WheelLock);

        }
        else if (PlayerPrefsX.GetBoolArray("WheelColorLock." + carID.ToString()).Length == WheelLock.Length)
        {
            PlayerPrefsX.GetBoolArray("WheelColorLock." + carID.ToString()).CopyTo(WheelLock, 0);
        }
        WheelLockIndex = PlayerPrefs.GetInt("WheelColorLockIndex." + carID.ToString());



        if (PlayerPrefsX.GetBoolArray("SmokeColorLock." + carID.ToString()).Length == 0)//ilk aciliste global arraylara kaydettircez.
        {
            PlayerPrefsX.SetBoolArray("SmokeColorLock." + carID.ToString(), SmokeLock);

        }
        else if (PlayerPrefsX.GetBoolArray("SmokeColorLock." + carID.ToString()).Length == SmokeLock.Length)
        {
            PlayerPrefsX.GetBoolArray("SmokeColorLock." + carID.ToString()).CopyTo(SmokeLock, 0);
        }
        SmokeLockIndex = PlayerPrefs.GetInt("SmokeColorLockIndex." + carID.ToString());
    }

    /// <summary>
    /// Runs once per car, guarded by a saved flag. It stores the inspector's CarLockIndex as the
    /// saved car colour index.
    /// </summary>
    void FirstOpen()//globaler bir kez oynanmiysa 0  kaydet.
    {
        if (!PlayerPrefsX.GetBool("ColorLockFisrt" + carID.ToString()))
        {
            PlayerPrefsX.SetBool("ColorLockFisrt" + carID.ToString(), true);
            PlayerPrefs.SetInt("CarColorLockIndex." + carID.ToString(), CarLockIndex);
        }
    }
    /// <summary>
    /// Saves only the index. A changed lock array is written only by SetColorLock.
    /// </summary>
    public void SetCarLockIndex(int index)
    {
        CarLockIndex = index;
        PlayerPrefs.SetInt("CarColorLockIndex." + carID.ToString(), CarLockIndex);
    }

    public void SetWheelLockIndex(int index)
    {
        WheelLockIndex = index;
        PlayerPrefs.SetInt("WheelColorLockIndex." + carID.ToString(), WheelLockIndex);
    }

    public void SetSmokeLockIndex(int index)
    {
        SmokeLockIndex = index;
        PlayerPrefs.SetInt("SmokeColorLockIndex." + carID.ToString(), SmokeLockIndex);
    }

    /// <summary>
    /// Writes all three in-memory lock arrays and selections, so unlock flags and indices must be
    /// changed on the fields before this is called.
    /// </summary>
    public void SetColorLock()
    {
        PlayerPrefsX.SetBoolArray("WheelColorLock." + carID.ToString(), WheelLock);
        PlayerPrefsX.SetBoolArray("CarColorLock." + carID.ToString(), CarLock);
        PlayerPrefsX.SetBoolArray("SmokeColorLock." + carID.ToString(), SmokeLock);
        PlayerPrefs.SetInt("CarColorLockIndex." + carID.ToString(), CarLockIndex);
        PlayerPrefs.SetInt("WheelColorLockIndex." + carID.ToString(), WheelLockIndex);
        PlayerPrefs.SetInt("SmokeColorLockIndex." + carID.ToString(), SmokeLockIndex);
    }
}
