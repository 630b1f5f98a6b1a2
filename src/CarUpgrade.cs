/*
 * Shows the stats of the chosen upgrade package for the current car, lets the player preview any
 * of five packages with toggles, and buys locked ones with coins. Every method works on the shared
 * carID and LockIndex fields. Start or UpEnterBut loads the saved selection first. A toggle
 * handler then sets LockIndex and either shows the lock overlay with a price or saves the package
 * as the selection. OpenPackage spends coins on whichever package LockIndex holds. Locks are kept
 * per car as a bool array under "CarUPLock.<car>", and the selection as an int under
 * "LockIndex.<car>".
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CarUpgrade : MonoBehaviour
{
    public PlayerPref playerpref;
    public GameObject LockObj;
    public Text priceText,YetersizText;
    /// <summary>
    /// Per-car data set in the inspector. Each stat array is read at indices 0 to 3 as top speed,
    /// power, torque and weight. Lock and price are read by package index: 0 Stock, 1 Turbo, 2
    /// Racing, 3 Drift, 4 Ultimate.
    /// </summary>
    [Serializable]
    public class UpgradePackage
    {
        public int[] Stock;
        public int[] Turbo;
        public int[] Racing;
        public int[] Drift;
        public int[] Ultimate;
        /// <summary>
        /// A true entry marks the package as locked. Start overwrites these inspector values with
        /// the saved array when their lengths match.
        /// </summary>
        public bool[] Lock;
        public int[] price;
    }
    /// <summary>
    /// Indexed by the saved "CurrentCarIndex", so it needs an entry for every car index that can be
    /// saved.
    /// </summary>
    public UpgradePackage[] car;
    public Text topSpeed, power, torque, weight, packageName;
    public Text MaintopSpeed, Mainpower, Maintorque, Mainweight;
    public Slider topSpeedS, powerS, torqueS, weightS;
    public Slider MaintopSpeedS, MainpowerS, MaintorqueS, MainweightS;
    /// <summary>
    /// Toggle i stands for package i, so the order here must follow the Lock and price index order.
    /// </summary>
    public Toggle[] package;
    /// <summary>
    /// LockIndex is the package being previewed, which can be a locked one. It only matches the
    /// saved selection after an unlocked pick, a purchase, or a load.
    /// </summary>
    int carID, LockIndex, packageLength;
    // Start is called before the first frame update
    void Start()
    {
        // An empty saved lock array means first launch, so the inspector locks are saved; a saved
        // one of the same length replaces them.
        for (int c = 0; c < car.Length; c++)
        {
            if (PlayerPrefsX.GetBoolArray("CarUPLock." + c.ToString()).Length == 0)
            {
                PlayerPrefsX.SetBoolArray("CarUPLock." + c.ToString(), car[c].Lock);
            }
            else if (PlayerPrefsX.GetBoolArray("CarUPLock." + c.ToString()).Length == car[c].Lock.Length)
            {
                PlayerPrefsX.GetBoolArray("CarUPLock." + c.ToString()).CopyTo(car[c].Lock, 0);
            }
        }
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first launch shows car 0 with
        // package 0 (Stock).
        carID = PlayerPrefs.GetInt("CurrentCarIndex");
        LockIndex = PlayerPrefs.GetInt("LockIndex."+ carID.ToString());
        packageLength = package.Length;
        // Exactly one toggle, the saved package, is switched on, without firing the handlers that
        // would overwrite LockIndex; a saved index past the toggle count leaves all of them off.
        for (int i = 0; i < packageLength; i++)
        {
            if (LockIndex == i)
            {
                package[i].SetIsOnWithoutNotify(true);
            }
            else
            {
                package[i].SetIsOnWithoutNotify(false);
            }
        }

        // A LockIndex outside 0 to 4 matches no branch, which leaves the texts and sliders as they
        // were.
        if (LockIndex == 0)
        {
            // For example, Stock values {220, 150, 200, 1200} produce "220 KM/H", "150 HP", "200
            // N" and "1200 KG", and the sliders get the same numbers.
            topSpeed.text = car[carID].Stock[0].ToString() + " KM/H";
            power.text = car[carID].Stock[1].ToString() + " HP";
            torque.text = car[carID].Stock[2].ToString() + " N";
            weight.text = car[carID].Stock[3].ToString() + " KG";

            topSpeedS.value = car[carID].Stock[0];
            powerS.value = car[carID].Stock[1];
            torqueS.value = car[carID].Stock[2];
            weightS.value = car[carID].Stock[3];
            packageName.text = "STOCK";
        }
        else if (LockIndex == 1)
        {
            topSpeed.text = car[carID].Turbo[0].ToString() + " KM/H";
            power.text = car[carID].Turbo[1].ToString() + " HP";
            torque.text = car[carID].Turbo[2].ToString() + " N";
            weight.text = car[carID].Turbo[3].ToString() + " KG";

            topSpeedS.value = car[carID].Turbo[0];
            powerS.value = car[carID].Turbo[1];
            torqueS.value = car[carID].Turbo[2];
            weightS.value = car[carID].Turbo[3];
            packageName.text = "TURBO";
        }
        else if (LockIndex == 2)
        {
            topSpeed.text = car[carID].Racing[0].ToString() + " KM/H";
            power.text = car[carID].Racing[1].ToString() + " HP";
            torque.text = car[carID].Racing[2].ToString() + " N";
            weight.text = car[carID].Racing[3].ToString() + " KG";

            topSpeedS.value = car[carID].Racing[0];
            powerS.value = car[carID].Racing[1];
            torqueS.value = car[carID].Racing[2];
            weightS.value = car[carID].Racing[3];
            packageName.text = "RACING";
        }
        else if (LockIndex == 3)
        {
            topSpeed.text = car[carID].Drift[0].ToString() + " KM/H";
            power.text = car[carID].Drift[1].ToString() + " HP";
            torque.text = car[carID].Drift[2].ToString() + " N";
            weight.text = car[carID].Drift[3].ToString() + " KG";

            topSpeedS.value = car[carID].Drift[0];
            powerS.value = car[carID].Drift[1];
            torqueS.value = car[carID].Drift[2];
            weightS.value = car[carID].Drift[3];
            packageName.text = "DRIFT";
        }
        else if (LockIndex == 4)
        {
            topSpeed.text = car[carID].Ultimate[0].ToString() + " KM/H";
            power.text = car[carID].Ultimate[1].ToString() + " HP";
            torque.text = car[carID].Ultimate[2].ToString() + " N";
            weight.text = car[carID].Ultimate[3].ToString() + " KG";

            topSpeedS.value = car[carID].Ultimate[0];
            powerS.value = car[carID].Ultimate[1];
            torqueS.value = car[carID].Ultimate[2];
            weightS.value = car[carID].Ultimate[3];
            packageName.text = "ULTIMATE";
        }

        // The overlay is hidden whatever the lock state of the loaded package.
        LockObj.SetActive(false);
    }

    /// <summary>
    /// Buys the previewed package. With a price of 500 and 1200 coins, the balance saved is 700,
    /// the package becomes the saved selection, and its lock is cleared. A price equal to the
    /// balance is allowed. With too few coins, only the message text changes.
    /// </summary>
    public void OpenPackage()
    {
        if (car[carID].price[LockIndex] <= PlayerPrefs.GetInt("_coin"))
        {

            int newCoinAmount = PlayerPrefs.GetInt("_coin") - car[carID].price[LockIndex];
            PlayerPrefs.SetInt("_coin", newCoinAmount);
            PlayerPrefs.SetInt("LockIndex." + carID.ToString(), LockIndex);
            car[carID].Lock[LockIndex] = false;
            // The saved array is written after the in-memory flag is cleared, because the toggle
            // handlers check the saved array and not car[carID].Lock.
            PlayerPrefsX.SetBoolArray("CarUPLock." + carID.ToString(), car[carID].Lock);//kilit serisi global savelek.
            LockObj.SetActive(false);
        }
        else
        {
            YetersizText.text = "Yetersiz Coin";
        }
        // Runs on both success and failure, so the other component updates its coin display either
        // way.
        playerpref.Reflesh();
    }
    /// <summary>
    /// Saves the previewed package as the selection only if it is unlocked. Leaving while a locked
    /// package is previewed keeps the earlier saved selection.
    /// </summary>
    public void BackPackage()
    {
        // Reads the saved lock array, which Start has saved for every car.
        if (!PlayerPrefsX.GetBoolArray("CarUPLock." + carID.ToString())[LockIndex])
        {
            PlayerPrefs.SetInt("LockIndex." + carID.ToString(), LockIndex);
        }
    }
    

    /// <summary>
    /// Does the same load as Start, for re-entering the screen without reloading the scene, and
    /// hides the lock overlay that a locked preview left.
    /// </summary>
    public void UpEnterBut()
    {
        carID = PlayerPrefs.GetInt("CurrentCarIndex");
        LockIndex = PlayerPrefs.GetInt("LockIndex." + carID.ToString());
        packageLength = package.Length;
        for (int i = 0; i < packageLength; i++)
        {
            if (LockIndex == i)
            {
                package[i].SetIsOnWithoutNotify(true);
            }
            else
            {
                package[i].SetIsOnWithoutNotify(false);
            }
        }

        if (LockIndex == 0)
        {
            topSpeed.text = car[carID].Stock[0].ToString() + " KM/H";
            power.text = car[carID].Stock[1].ToString() + " HP";
            torque.text = car[carID].Stock[2].ToString() + " N";
            weight.text = car[carID].Stock[3].ToString() + " KG";

            topSpeedS.value = car[carID].Stock[0];
            powerS.value = car[carID].Stock[1];
            torqueS.value = car[carID].Stock[2];
            weightS.value = car[carID].Stock[3];
            packageName.text = "STOCK";
        }
        else if (LockIndex == 1)
        {
            topSpeed.text = car[carID].Turbo[0].ToString() + " KM/H";
            power.text = car[carID].Turbo[1].ToString() + " HP";
            torque.text = car[carID].Turbo[2].ToString() + " N";
            weight.text = car[carID].Turbo[3].ToString() + " KG";

            topSpeedS.value = car[carID].Turbo[0];
            powerS.value = car[carID].Turbo[1];
            torqueS.value = car[carID].Turbo[2];
            weightS.value = car[carID].Turbo[3];
            packageName.text = "TURBO";
        }
        else if (LockIndex == 2)
        {
            topSpeed.text = car[carID].Racing[0].ToString() + " KM/H";
            power.text = car[carID].Racing[1].ToString() + " HP";
            torque.text = car[carID].Racing[2].ToString() + " N";
            weight.text = car[carID].Racing[3].ToString() + " KG";

            topSpeedS.value = car[carID].Racing[0];
            powerS.value = car[carID].Racing[1];
            torqueS.value = car[carID].Racing[2];
            weightS.value = car[carID].Racing[3];
            packageName.text = "RACING";
        }
        else if (LockIndex == 3)
        {
            topSpeed.text = car[carID].Drift[0].ToString() + " KM/H";
            power.text = car[carID].Drift[1].ToString() + " HP";
            torque.text = car[carID].Drift[2].ToString() + " N";
            weight.text = car[carID].Drift[3].ToString() + " KG";

            topSpeedS.value = car[carID].Drift[0];
            powerS.value = car[carID].Drift[1];
            torqueS.value = car[carID].Drift[2];
            weightS.value = car[carID].Drift[3];
            packageName.text = "DRIFT";
        }
        else if (LockIndex == 4)
        {
            topSpeed.text = car[carID].Ultimate[0].ToString() + " KM/H";
            power.text = car[carID].Ultimate[1].ToString() + " HP";
            torque.text = car[carID].Ultimate[2].ToString() + " N";
            weight.text = car[carID].Ultimate[3].ToString() + " KG";

            topSpeedS.value = car[carID].Ultimate[0];
            powerS.value = car[carID].Ultimate[1];
            torqueS.value = car[carID].Ultimate[2];
            weightS.value = car[carID].Ultimate[3];
            packageName.text = "ULTIMATE";
        }
        LockObj.SetActive(false);
    }



    /// <summary>
    /// Toggle handler for package 0. chng is not read, so the handler does the same work whether
    /// its toggle turned on or off.
    /// </summary>
    public void Stock(bool chng)
    {
        LockIndex = 0;
        // Always true here, because LockIndex was just set.
        if (LockIndex == 0)
        {
            topSpeed.text = car[carID].Stock[0].ToString() + " KM/H";
            power.text = car[carID].Stock[1].ToString() + " HP";
            torque.text = car[carID].Stock[2].ToString() + " N";
            weight.text = car[carID].Stock[3].ToString() + " KG";

            topSpeedS.value = car[carID].Stock[0];
            powerS.value = car[carID].Stock[1];
            torqueS.value = car[carID].Stock[2];
            weightS.value = car[carID].Stock[3];
            packageName.text = "STOCK";
        }
        
        // Reads the saved lock array. If the package is locked, the overlay shows its price, for
        // example "500 Coin", and nothing is saved. If it is unlocked, it is saved as the
        // selection right away.
        if (PlayerPrefsX.GetBoolArray("CarUPLock." + carID.ToString())[LockIndex])
        {
            LockObj.SetActive(true);
            priceText.text = car[carID].price[LockIndex].ToString() + " Coin";
        }
        else
        {
            LockObj.SetActive(false);
            PlayerPrefs.SetInt("LockIndex." + carID.ToString(), LockIndex);
        }
    }

    /// <summary>
    /// Same steps as Stock, for package 1.
    /// </summary>
    public void Turbo(bool chng)
    {
        LockIndex = 1;
        if (LockIndex == 1)
        {
            topSpeed.text = car[carID].Turbo[0].ToString() + " KM/H";
            power.text = car[carID].Turbo[1].ToString() + " HP";
            torque.text = car[carID].Turbo[2].ToString() + " N";
            weight.text = car[carID].Turbo[3].ToString() + " KG";

            topSpeedS.value = car[carID].Turbo[0];
            powerS.value = car[carID].Turbo[1];
            torqueS.value = car[carID].Turbo[2];
            weightS.value = car[carID].Turbo[3];
            packageName.text = "TURBO";
        }
        
        if (PlayerPrefsX.GetBoolArray("CarUPLock." + carID.ToString())[LockIndex])
        {
            LockObj.SetActive(true);
            priceText.text = car[carID].price[LockIndex].ToString() + " Coin";
        }
        else
        {
            LockObj.SetActive(false);
            PlayerPrefs.SetInt("LockIndex." + carID.ToString(), LockIndex);
        }
    }
    /// <summary>
    /// Same steps as Stock, for package 2.
    /// </summary>
    public void Racing(bool chng)
    {
        LockIndex = 2;
        if (LockIndex == 2)
        {
            topSpeed.text = car[carID].Racing[0].ToString() + " KM/H";
            power.text = car[carID].Racing[1].ToString() + " HP";
            torque.text = car[carID].Racing[2].ToString() + " N";
            weight.text = car[carID].Racing[3].ToString() + " KG";

            topSpeedS.value = car[carID].Racing[0];
            powerS.value = car[carID].Racing[1];
            torqueS.value = car[carID].Racing[2];
            weightS.value = car[carID].Racing[3];
            packageName.text = "RACING";
        }
        if (PlayerPrefsX.GetBoolArray("CarUPLock." + carID.ToString())[LockIndex] )
        {
            LockObj.SetActive(true);
            priceText.text = car[carID].price[LockIndex].ToString() + " Coin";
        }
        else
        {
            LockObj.SetActive(false);
            PlayerPrefs.SetInt("LockIndex." + carID.ToString(), LockIndex);
        }
    }
    /// <summary>
    /// Same steps as Stock, for package 3.
    /// </summary>
    public void Drift(bool chng)
    {
        LockIndex = 3;
        if (LockIndex == 3)
        {
            topSpeed.text = car[carID].Drift[0].ToString() + " KM/H";
            power.text = car[carID].Drift[1].ToString() + " HP";
            torque.text = car[carID].Drift[2].ToString() + " N";
            weight.text = car[carID].Drift[3].ToString() + " KG";

            topSpeedS.value = car[carID].Drift[0];
            powerS.value = car[carID].Drift[1];
            torqueS.value = car[carID].Drift[2];
            weightS.value = car[carID].Drift[3];
            packageName.text = "DRIFT";
        }
        if (PlayerPrefsX.GetBoolArray("CarUPLock." + carID.ToString())[LockIndex])
        {
            LockObj.SetActive(true);
            priceText.text = car[carID].price[LockIndex].ToString() + " Coin";
        }
        else
        {
            LockObj.SetActive(false);
            PlayerPrefs.SetInt("LockIndex." + carID.ToString(), LockIndex);
        }
    }
    /// <summary>
    /// Same steps as Stock, for package 4.
    /// </summary>
    public void Ultimate(bool chng)
    {
        LockIndex = 4;
        if (LockIndex == 4)
        {
            topSpeed.text = car[carID].Ultimate[0].ToString() + " KM/H";
            power.text = car[carID].Ultimate[1].ToString() + " HP";
            torque.text = car[carID].Ultimate[2].ToString() + " N";
            weight.text = car[carID].Ultimate[3].ToString() + " KG";

            topSpeedS.value = car[carID].Ultimate[0];
            powerS.value = car[carID].Ultimate[1];
            torqueS.value = car[carID].Ultimate[2];
            weightS.value = car[carID].Ultimate[3];
            packageName.text = "ULTIMATE";
        }
        if (PlayerPrefsX.GetBoolArray("CarUPLock." + carID.ToString())[LockIndex])
        {
            LockObj.SetActive(true);
            priceText.text = car[carID].price[LockIndex].ToString() + " Coin";
        }
        else
        {
            LockObj.SetActive(false);
            PlayerPrefs.SetInt("LockIndex."+ carID.ToString(), LockIndex);
        }
    }



    /// <summary>
    /// Shows the current car's Stock stats on the main-menu texts and sliders, whatever package is
    /// saved. It also reloads carID, which later handlers then use.
    /// </summary>
    public void MainMenuReflesh()
    {
        carID = PlayerPrefs.GetInt("CurrentCarIndex");
        MaintopSpeed.text = car[carID].Stock[0].ToString() + " KM/H";
        Mainpower.text = car[carID].Stock[1].ToString() + " HP";
        Maintorque.text = car[carID].Stock[2].ToString() + " N";
        Mainweight.text = car[carID].Stock[3].ToString() + " KG";

        MaintopSpeedS.value = car[carID].Stock[0];
        MainpowerS.value = car[carID].Stock[1];
        MaintorqueS.value = car[carID].Stock[2];
        MainweightS.value = car[carID].Stock[3];
    }
}
