/*
 * Drives a per-car colour shop for body, wheel and tyre-smoke colours, with the current car read
 * from the CurrentCarIndex preference. Each Set*Color call previews a colour index on the car's
 * material or on the smoke particle systems. If colorLock marks that index locked, the call shows
 * its price and the matching buy button; otherwise it also records the index as the selection. The
 * matching *ColorBuy method then spends the _coin preference on that same index. Opening a panel
 * swaps which panel, buy buttons and smoke effects are live, and CloseCustomization puts back the
 * saved selections so unbought previews do not stick.
 */
using UnityEngine;
using UnityEngine.UI;

public class Customization : MonoBehaviour
{
    public Toggle smokeTgl;
    public Toggle carTgl;
    public Toggle wheelTgl;
    
    public GameObject CarColorPanel, WheelColorPanel, SmokeColorPanel;
    public GameObject CustomizationMenu, MainMenu;
    public GameObject CarBuyBtn, WheelBuyBtn, SmokeBuyBtn;
    /// <summary>
    /// CoinText and yetersiz are updated in step by the same index, so yetersiz needs at least as
    /// many entries as CoinText.
    /// </summary>
    public Text[] CoinText;
    public Text[] yetersiz;
    /// <summary>
    /// CarColor and WheelColor hold one material per car and are indexed by carID, as colorLock is,
    /// while color is the shared palette that every lock index and price index points into.
    /// </summary>
    public Material[] CarColor;
    public Material[] WheelColor;
    public Color[] color;
    public ColorLock[] colorLock;
    /// <summary>
    /// The methods that use carID read it from the CurrentCarIndex preference; CloseCustomization
    /// and FixedUpdate use whatever value was read last.
    /// </summary>
    int carID;
    int CarColorIndex;
    int WheelColorIndex;
    int SmokeColorIndex;
    public ParticleSystem wheelSmokeLeftSys, wheelSmokeRightSys, wheelSmokeSys;
    public Transform wheelSmokeLeft, wheelSmokeRight;
    public Transform[] WheelLeft, WheelRight;
    /// <summary>
    /// Set true only by OpenParticlePanel; while it is true, FixedUpdate spins the current car's
    /// wheels.
    /// </summary>
    bool wheelSpin;

    /// <summary>
    /// Applies each car's saved body and wheel colour to its material at load, looping over
    /// CarColor, so WheelColor and colorLock must be at least as long.
    /// </summary>
    void Start()
    {
        int colorlength = CarColor.Length;
        for (int j = 0; j < colorlength; j++)
        {
            CarColor[j].color = color[colorLock[j].CarLockIndex];
            WheelColor[j].color = color[colorLock[j].WheelLockIndex];
        }
    }
    
    public void SetCarColor(int colorIndex)
    {
        CarColorIndex = colorIndex;
        carID = PlayerPrefs.GetInt("CurrentCarIndex");


        // An unlocked colour is applied and saved as the selection at once. A locked one is only
        // previewed, with its price shown and the buy button enabled, so that CarColorBuy acts on
        // the same index.
        if (colorLock[carID].CarLock[CarColorIndex] == false)
        {
            CarColor[carID].color = color[CarColorIndex];
            colorLock[carID].SetCarLockIndex(CarColorIndex);
            CarBuyBtn.SetActive(false);
            int k;
            for (k = 0; k < CoinText.Length; k++)
            {
                // Clears both the price text and the not-enough-coins message, since a free colour
                // has nothing to buy.
                yetersiz[k].text = CoinText[k].text = string.Empty;
            }
        }
        else
        {
            CarBuyBtn.SetActive(true);
            for (int l = 0; l < CoinText.Length; l++)
            {
                CoinText[l].text = colorLock[carID].CarPrice[CarColorIndex].ToString();
            }
            // The locked colour still tints the material as a preview, and CloseCustomization
            // reverts it to CarLockIndex if it is not bought. For example, picking locked index 3
            // priced 500 shows 500 and paints color[3] until the menu closes.
            CarColor[carID].color = color[CarColorIndex];
        }
    }
    /// <summary>
    /// Buys the colour last previewed by SetCarColor, so that method must run first to set
    /// CarColorIndex. A price of zero always succeeds. The coin balance cannot go negative because
    /// the price is checked against it first.
    /// </summary>
    public void CarColorBuy()
    {
        carID = PlayerPrefs.GetInt("CurrentCarIndex");
        
        int currentCoin = PlayerPrefs.GetInt("_coin");
        
        int currentPrice = colorLock[carID].CarPrice[CarColorIndex];
        
        if (currentPrice <= currentCoin)
        {
            int lastCoin = currentCoin - currentPrice;
            PlayerPrefs.SetInt("_coin", lastCoin);
            colorLock[carID].CarLock[CarColorIndex] = false;
            // Making the bought colour the selection is what lets CloseCustomization keep it
            // instead of reverting it.
            colorLock[carID].CarLockIndex = CarColorIndex;
            colorLock[carID].SetColorLock();
            CarBuyBtn.SetActive(false);
        }
        else
        {
            for (int j = 0; j < yetersiz.Length; j++)
            {
                // The message stays until a free colour is picked through a Set*Color call, which
                // clears it.
                yetersiz[j].text = "Yetersiz Coin";
            }
        }
    }

    public void SetWheelColor(int colorIndex)
    {
        WheelColorIndex = colorIndex;
        carID = PlayerPrefs.GetInt("CurrentCarIndex");
        // Uses the same preview-or-select split as SetCarColor, applied to the car's wheel
        // material and WheelLock.
        if (colorLock[carID].WheelLock[WheelColorIndex] == false)
        {
            WheelColor[carID].color = color[WheelColorIndex];
            colorLock[carID].SetWheelLockIndex(WheelColorIndex);
            WheelBuyBtn.SetActive(false);
            int k;
            for (k = 0; k < CoinText.Length; k++)
            {
                yetersiz[k].text = CoinText[k].text = string.Empty;
            }
        }
        else
        {
            WheelBuyBtn.SetActive(true);
            for (int l = 0; l < CoinText.Length; l++)
            {
                CoinText[l].text = colorLock[carID].WheelPrice[WheelColorIndex].ToString();
            }
            WheelColor[carID].color = color[WheelColorIndex];
        }
    }
    public void SetSmokeColor(int colorIndex)
    {
        SmokeColorIndex = colorIndex;
        carID = PlayerPrefs.GetInt("CurrentCarIndex");
        if (colorLock[carID].SmokeLock[SmokeColorIndex] == false)
        {
            // main returns a struct, but Unity's particle module structs write through to their
            // system, so setting startColor on the copy changes the live effect on all three smoke
            // systems.
            var col = wheelSmokeSys.main;
            var col1 = wheelSmokeLeftSys.main;
            var col2 = wheelSmokeRightSys.main;
            col.startColor = color[SmokeColorIndex];
            col1.startColor = color[SmokeColorIndex];
            col2.startColor = color[SmokeColorIndex];

            colorLock[carID].SetSmokeLockIndex(SmokeColorIndex);
            SmokeBuyBtn.SetActive(false);
            int k;
            for (k = 0; k < CoinText.Length; k++)
            {
                yetersiz[k].text = CoinText[k].text = string.Empty;
            }
        }
        else
        {
            // Locked smoke colours are previewed on all three systems too; CloseCustomization
            // restores SmokeLockIndex.
            SmokeBuyBtn.SetActive(true);
            for (int l = 0; l < CoinText.Length; l++)
            {
                CoinText[l].text = colorLock[carID].SmokePrice[SmokeColorIndex].ToString();
            }
            var col = wheelSmokeSys.main;
            var col1 = wheelSmokeLeftSys.main;
            var col2 = wheelSmokeRightSys.main;
            col.startColor = color[SmokeColorIndex];
            col1.startColor = color[SmokeColorIndex];
            col2.startColor = color[SmokeColorIndex];
        }
    }
    /// <summary>
    /// Works like CarColorBuy, but for WheelColorIndex, which is set by SetWheelColor.
    /// </summary>
    public void WheelColorBuy()
    {
        carID = PlayerPrefs.GetInt("CurrentCarIndex");
        
        int currentCoin = PlayerPrefs.GetInt("_coin");
        
        int currentPrice = colorLock[carID].WheelPrice[WheelColorIndex];
        
        if (currentPrice <= currentCoin)
        {
            int lastCoin = currentCoin - currentPrice;
            PlayerPrefs.SetInt("_coin", lastCoin);
            colorLock[carID].WheelLock[WheelColorIndex] = false;
            colorLock[carID].WheelLockIndex = WheelColorIndex;
            colorLock[carID].SetColorLock();
            WheelBuyBtn.SetActive(false);
        }
        else
        {
            for (int j = 0; j < yetersiz.Length; j++)
            {
                yetersiz[j].text = "Yetersiz Coin";
            }
        }
    }
    /// <summary>
    /// Works like CarColorBuy, but for SmokeColorIndex. Only wheelSmokeSys is recoloured here,
    /// because the left and right systems already show the previewed colour from SetSmokeColor.
    /// </summary>
    public void SmokeColorBuy()
    {
        carID = PlayerPrefs.GetInt("CurrentCarIndex");

        int currentCoin = PlayerPrefs.GetInt("_coin");

        int currentPrice = colorLock[carID].SmokePrice[SmokeColorIndex];

        if (currentPrice <= currentCoin)
        {
            int lastCoin = currentCoin - currentPrice;
            PlayerPrefs.SetInt("_coin", lastCoin);
            colorLock[carID].SmokeLock[SmokeColorIndex] = false;
            colorLock[carID].SmokeLockIndex = SmokeColorIndex;
            colorLock[carID].SetColorLock();
            var col = wheelSmokeSys.main;
            col.startColor = color[SmokeColorIndex];
            SmokeBuyBtn.SetActive(false);

        }
        else
        {
            for (int j = 0; j < yetersiz.Length; j++)
            {
                yetersiz[j].text = "Yetersiz Coin";
            }
        }
    }
    
    /// <summary>
    /// Stops only the left and right smoke systems, leaving wheelSmokeSys running. It hides the
    /// other two buy buttons, while CarBuyBtn keeps whatever state the last SetCarColor left.
    /// </summary>
    public void OpenCarColorPanel()
    {
        WheelColorPanel.SetActive(false);
        SmokeColorPanel.SetActive(false);
        wheelSmokeLeftSys.Stop();
        wheelSmokeRightSys.Stop();
        CarColorPanel.SetActive(true);
        wheelSpin = false;
        WheelBuyBtn.SetActive(false);
        SmokeBuyBtn.SetActive(false);
    }
    public void OpenWheelColorPanel()
    {
        CarColorPanel.SetActive(false);
        SmokeColorPanel.SetActive(false);
        wheelSmokeLeftSys.Stop();
        wheelSmokeRightSys.Stop();
        WheelColorPanel.SetActive(true);
        wheelSpin = false;
        CarBuyBtn.SetActive(false);
        SmokeBuyBtn.SetActive(false);
        // Re-runs the preview for the last wheel index so the price text and buy button match this
        // panel. On first open, WheelColorIndex defaults to 0.
        SetWheelColor(WheelColorIndex);
    }

    public void OpenCustomization()
    {
        MainMenu.SetActive(false);
        CustomizationMenu.SetActive(true);
        // Shows the panel for the first toggle that is on, checked in the order smoke, car, wheel;
        // if none is on, the menu opens with the panels left as they were.
        if (smokeTgl.isOn)
            OpenParticlePanel();
        else if (carTgl.isOn)
            OpenCarColorPanel();
        else if (wheelTgl.isOn)
            OpenWheelColorPanel();
        
    }
    
    /// <summary>
    /// Reverts any unpurchased previews to the saved selections for car carID. This relies on carID
    /// having been set by an earlier call in this session.
    /// </summary>
    public void CloseCustomization()
    {
        CustomizationMenu.SetActive(false);
        CarColor[carID].color = color[colorLock[carID].CarLockIndex];
        WheelColor[carID].color = color[colorLock[carID].WheelLockIndex];
        var col = wheelSmokeSys.main;
        var col1 = wheelSmokeLeftSys.main;
        var col2 = wheelSmokeRightSys.main;
        col.startColor = color[colorLock[carID].SmokeLockIndex];
        col1.startColor = color[colorLock[carID].SmokeLockIndex];
        col2.startColor = color[colorLock[carID].SmokeLockIndex];
        MainMenu.SetActive(true);
        wheelSmokeLeftSys.Stop();
        wheelSmokeRightSys.Stop();
        wheelSpin = false;
        CarBuyBtn.SetActive(false);
        WheelBuyBtn.SetActive(false);
        SmokeBuyBtn.SetActive(false);
    }

    public void OpenParticlePanel()
    {
        // The particle preview and FixedUpdate both rely on carID being read here. The side
        // emitters are moved onto this car's wheels before they start playing.
        carID = PlayerPrefs.GetInt("CurrentCarIndex");
        wheelSmokeLeft.position = WheelLeft[carID].position;
        wheelSmokeRight.position = WheelRight[carID].position;

        var col1 = wheelSmokeLeftSys.main;
        var col2 = wheelSmokeRightSys.main;
        // Starts the side systems from the saved smoke colour, not from the last preview, so
        // reopening the panel drops an unbought preview there.
        col1.startColor = color[colorLock[carID].SmokeLockIndex];
        col2.startColor = color[colorLock[carID].SmokeLockIndex];

        wheelSmokeSys.Play();
        wheelSmokeLeftSys.Play();
        wheelSmokeRightSys.Play();
        CarColorPanel.SetActive(false);
        WheelColorPanel.SetActive(false);
        SmokeColorPanel.SetActive(true);
        // Turns on the wheel spin in FixedUpdate; the other two panel openers and
        // CloseCustomization turn it off.
        wheelSpin = true;
        WheelBuyBtn.SetActive(false);
        CarBuyBtn.SetActive(false);
        
    }

    private void FixedUpdate()
    {
        if (wheelSpin)
        {
            // Time.deltaTime inside FixedUpdate is the fixed timestep, so each wheel turns 400
            // degrees per second about its local x axis; at a 0.02 s step that is 8 degrees per
            // call.
            WheelLeft[carID].Rotate(400 * Time.deltaTime, 0, 0);
            WheelRight[carID].Rotate(400 * Time.deltaTime, 0, 0);
        }
    }
}
