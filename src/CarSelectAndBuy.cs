/*
 * Lets the player browse, buy and pick cars, keeping the car object at CurrentIndex active. It
 * saves both the index (CurrentCarIndex) and the lock flags (CarLock) in player prefs. Start loads
 * the saved state, and BackCar, NextCar and SelectBtn move the index. Each of them then redraws
 * the same lock view: the lock panel, the spec panel, the price text and the play, upgrade and
 * custom buttons. Buy spends _coin or _money on the current car, saves its unlocked flag and asks
 * playerpref to refresh the balances. Car, CarLock, CarCoinPrice and CarMoneyPrice share one
 * index, so they need the same length.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CarSelectAndBuy : MonoBehaviour
{
    public GameObject[] Car;
    /// <summary>
    /// True means locked; the Inspector values act as defaults until a saved array exists.
    /// </summary>
    public bool[] CarLock;
    /// <summary>
    /// A nonzero coin price is what the lock text shows; only when it is 0 is the money price
    /// shown.
    /// </summary>
    public int[] CarCoinPrice;
    public int[] CarMoneyPrice;
    public int CurrentIndex;
    public GameObject Lock;
    public GameObject Com;
    public GameObject CameraOrbit;
    public Text LockText;
    public Text LockYetersiz;
    public Text carText;
    public Button play;
    public Button upgrade;
    public Button custom;
    public GameObject CarSelectMenu;
    public GameObject MainMenu;
    public GameObject MainMenuSpec;
    public PlayerPref playerpref;
    /// <summary>
    /// Cached in Start and used for the upper bound in NextCar and for the "Car n/total" label.
    /// </summary>
    int CarLength;

    void Start()
    {
        CarLength = Car.Length;
        // On first run there is no saved array, so the Inspector defaults are saved. A saved array
        // whose length differs from Car is ignored and the Inspector values stay in use.
        if (PlayerPrefsX.GetBoolArray("CarLock").Length == 0)
        {
            PlayerPrefsX.SetBoolArray("CarLock", CarLock);
        }
        else if (PlayerPrefsX.GetBoolArray("CarLock").Length == Car.Length)
        {
            PlayerPrefsX.GetBoolArray("CarLock").CopyTo(CarLock, 0);
        }
        // Yields 0 when no index has been saved yet.
        CurrentIndex = PlayerPrefs.GetInt("CurrentCarIndex");
        Car[CurrentIndex].SetActive(true);
        if (CarLock[CurrentIndex])
        {
            Lock.SetActive(true);
            // Calls a CarUpgrade component on this same GameObject, so one must be attached.
            transform.GetComponent<CarUpgrade>().MainMenuReflesh();
            MainMenuSpec.SetActive(true);
            if (CarCoinPrice[CurrentIndex] != 0)
            {
                LockText.text = CarCoinPrice[CurrentIndex] + " Coin";
            }
            else if (CarMoneyPrice[CurrentIndex] != 0)
            {
                LockText.text = CarMoneyPrice[CurrentIndex] + " Money";
            }
            play.interactable = false;
            upgrade.interactable = false;
            custom.interactable = false;
        }
        else
        {
            Lock.SetActive(false);
            MainMenuSpec.SetActive(false);
            play.interactable = true;
            upgrade.interactable = true;
            custom.interactable = true;
        }
        // The label is 1-based, so index 2 of 5 cars shows "Car 3/5".
        carText.text = "Car " + (CurrentIndex + 1) + "/" + CarLength;
    }
    void Update()
    {
    }
    public void BackCar()
    {
        // At index 0 nothing happens; the selection does not wrap around.
        if (CurrentIndex != 0)
        {
            Car[CurrentIndex].SetActive(false);
            CurrentIndex--;
            // The index is saved right away, even for a locked car, so Start shows that car with
            // its lock on the next launch.
            PlayerPrefs.SetInt("CurrentCarIndex", CurrentIndex);
            Car[CurrentIndex].SetActive(true);
            // Moves Com to the newly shown car's local position.
            Com.transform.localPosition = Car[CurrentIndex].transform.localPosition;
            if (CarLock[CurrentIndex])
            {
                Lock.SetActive(true);
                transform.GetComponent<CarUpgrade>().MainMenuReflesh();
                MainMenuSpec.SetActive(true);
                play.interactable = false;
                upgrade.interactable = false;
                custom.interactable = false;
                if (CarCoinPrice[CurrentIndex] != 0)
                {
                    LockText.text = CarCoinPrice[CurrentIndex] + " Coin";
                }
                else if (CarMoneyPrice[CurrentIndex] != 0)
                {
                    LockText.text = CarMoneyPrice[CurrentIndex] + " Money";
                }
            }
            else
            {
                Lock.SetActive(false);
                MainMenuSpec.SetActive(false);
                play.interactable = true;
                upgrade.interactable = true;
                custom.interactable = true;
            }
            carText.text = "Car " + (CurrentIndex + 1) + "/" + CarLength;
        }
    }
    public void NextCar()
    {
        // At the last car nothing happens; the selection does not wrap to the first.
        if (CurrentIndex != CarLength - 1)
        {
            Car[CurrentIndex].SetActive(false);
            CurrentIndex++;
            PlayerPrefs.SetInt("CurrentCarIndex", CurrentIndex);
            Car[CurrentIndex].SetActive(true);
            Com.transform.localPosition = Car[CurrentIndex].transform.localPosition;
            if (CarLock[CurrentIndex])
            {
                Lock.SetActive(true);
                transform.GetComponent<CarUpgrade>().MainMenuReflesh();
                MainMenuSpec.SetActive(true);
                play.interactable = false;
                upgrade.interactable = false;
                custom.interactable = false;
                if (CarCoinPrice[CurrentIndex] != 0)
                {
                    LockText.text = CarCoinPrice[CurrentIndex] + " Cash";
                }
                else if (CarMoneyPrice[CurrentIndex] != 0)
                {
                    LockText.text = CarMoneyPrice[CurrentIndex] + " Gold";
                }
            }
            else
            {
                Lock.SetActive(false);
                MainMenuSpec.SetActive(false);
                play.interactable = true;
                upgrade.interactable = true;
                custom.interactable = true;
            }
            carText.text = "Car " + (CurrentIndex + 1) + "/" + CarLength;
        }
    }
    public void Buy()
    {
        // A coin-priced car (money price 0) is bought when the saved coin balance covers the
        // price. For a price of 3000 and a balance of 5000, 2000 is left.
        if (CarCoinPrice[CurrentIndex] <= PlayerPrefs.GetInt("_coin") && CarMoneyPrice[CurrentIndex] == 0)
        {
            Debug.Log("buy");
            int coin = PlayerPrefs.GetInt("_coin") - CarCoinPrice[CurrentIndex];
            PlayerPrefs.SetInt("_coin", coin);
            CarLock[CurrentIndex] = false;
            // Saves the whole flag array so Start restores the unlock on later launches.
            PlayerPrefsX.SetBoolArray("CarLock", CarLock);
            Lock.SetActive(false);
            MainMenuSpec.SetActive(false);
            play.interactable = true;
            upgrade.interactable = true;
            custom.interactable = true;
            PlayerPrefs.Save();
        }
        else if (CarCoinPrice[CurrentIndex] > PlayerPrefs.GetInt("_coin"))
        {
            LockYetersiz.text = "Not Enough Cash";
        }
        // Checked separately, not as an else, and it requires the coin price to be 0. This branch
        // handles money-priced cars.
        if (CarMoneyPrice[CurrentIndex] <= PlayerPrefs.GetInt("_money") && CarCoinPrice[CurrentIndex] == 0)
        {
            int money = PlayerPrefs.GetInt("_money") - CarMoneyPrice[CurrentIndex];
            PlayerPrefs.SetInt("_money", money);
            CarLock[CurrentIndex] = false;
            PlayerPrefsX.SetBoolArray("CarLock", CarLock);
            Lock.SetActive(false);
            MainMenuSpec.SetActive(false);
            play.interactable = true;
            upgrade.interactable = true;
            custom.interactable = true;
            PlayerPrefs.Save();
            Debug.Log("buy");
        }
        else if (CarMoneyPrice[CurrentIndex] > PlayerPrefs.GetInt("_money"))
        {
            LockYetersiz.text = "Not Enough Gold";
        }
        // Runs after every attempt so the shown balances match the saved ones.
        playerpref.Reflesh();
    }
    /// <summary>
    /// Jumps directly to car i, closes the car select menu and returns to the main menu. i must be
    /// a valid index into Car.
    /// </summary>
    public void SelectBtn(int i)
    {
        Car[CurrentIndex].SetActive(false);
        CurrentIndex = i;
        PlayerPrefs.SetInt("CurrentCarIndex", CurrentIndex);
        Car[CurrentIndex].SetActive(true);
        Com.transform.localPosition = Car[CurrentIndex].transform.localPosition;
        // Re-enables the camera orbit object for the main menu view.
        CameraOrbit.SetActive(true);
        if (CarLock[CurrentIndex])
        {
            Lock.SetActive(true);
            transform.GetComponent<CarUpgrade>().MainMenuReflesh();
            MainMenuSpec.SetActive(true);
            play.interactable = false;
            upgrade.interactable = false;
            custom.interactable = false;
            if (CarCoinPrice[CurrentIndex] != 0)
            {
                LockText.text = CarCoinPrice[CurrentIndex] + " Cash";
            }
            else if (CarMoneyPrice[CurrentIndex] != 0)
            {
                LockText.text = CarMoneyPrice[CurrentIndex] + " Gold";
            }
        }
        else
        {
            Lock.SetActive(false);
            MainMenuSpec.SetActive(false);
            play.interactable = true;
            upgrade.interactable = true;
            custom.interactable = true;
        }
        CarSelectMenu.SetActive(false);
        MainMenu.SetActive(true);
        carText.text = "Car " + (CurrentIndex + 1) + "/" + CarLength;
    }
}
