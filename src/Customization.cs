using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Garage screen controller: previews body, wheel and smoke colours for the car whose index is
/// stored under "CurrentCarIndex", and charges coins from "_coin" to unlock them. The colorLock,
/// WheelLeft and WheelRight arrays are indexed by that car index, and color is indexed by colour
/// index.
/// </summary>
public class Customization : MonoBehaviour
{
    public Toggle smokeTgl;
    public Toggle carTgl;
    public Toggle wheelTgl;
    
    public GameObject CarColorPanel, WheelColorPanel, SmokeColorPanel;
    public GameObject CustomizationMenu, MainMenu;
    public GameObject CarBuyBtn, WheelBuyBtn, SmokeBuyBtn;
    public Text[] CoinText;
    public Text[] yetersiz;
    public Material[] CarColor;
    public Material[] WheelColor;
    public Color[] color;
    public ColorLock[] colorLock;
    /// <summary>
    /// Car index cached from PlayerPrefs by most public methods. CloseCustomization and FixedUpdate
    /// read it without refreshing it, so they act on whichever car was last loaded.
    /// </summary>
    int i;
    int CarIndex;
    int WheelIndex;
    int SmokeIndex;
    public ParticleSystem wheelSmokeLeftSys, wheelSmokeRightSys, wheelSmokeSys;
    public Transform wheelSmokeLeft, wheelSmokeRight;
    public Transform[] WheelLeft, WheelRight;
    bool wheelSpin;

    /// <summary>
    /// Restores each car's saved body and wheel colours onto the shared materials. CarColor,
    /// WheelColor and colorLock must all have at least CarColor.Length entries.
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
    
    /// <summary>
    /// Previews a body colour. An unlocked colour is applied and saved as the selection. A locked
    /// one is only shown on the material, with its price in CoinText, and it stays unsaved until
    /// CarColorBuy or until CloseCustomization reverts it.
    /// </summary>
    public void SetCarColor(int colorIndex)
    {
        CarIndex = colorIndex;
        i = PlayerPrefs.GetInt("CurrentCarIndex");


        if (colorLock[i].CarLock[CarIndex] == false)
        {
            CarColor[i].color = color[CarIndex];
            colorLock[i].SetCarLockIndex(CarIndex);
            CarBuyBtn.SetActive(false);
            int k;
            for (k = 0; k < CoinText.Length; k++)
            {
                // yetersiz is indexed with CoinText's length, so it must have at least as many
                // entries as CoinText.
                yetersiz[k].text = CoinText[k].text = string.Empty;
            }
        }
        else
        {
            CarBuyBtn.SetActive(true);
            for (int l = 0; l < CoinText.Length; l++)
            {
                CoinText[l].text = colorLock[i].CarPrice[CarIndex].ToString();
            }
            CarColor[i].color = color[CarIndex];
        }
    }
    /// <summary>
    /// Buys the colour last previewed by SetCarColor, so that method must run first to set
    /// CarIndex. A price of zero always succeeds. The coin balance cannot go negative because the
    /// price is checked against it first.
    /// </summary>
    public void CarColorBuy()
    {
        i = PlayerPrefs.GetInt("CurrentCarIndex");
        
        int currentCoin = PlayerPrefs.GetInt("_coin");
        
        int currentPrice = colorLock[i].CarPrice[CarIndex];
        
        if (currentPrice <= currentCoin)
        {
            int lastCoin = currentCoin - currentPrice;
            PlayerPrefs.SetInt("_coin", lastCoin);
            colorLock[i].CarLock[CarIndex] = false;
            // The selection field is set directly here rather than through SetCarLockIndex, and
            // SetColorLock then persists the locks and the selection.
            colorLock[i].CarLockIndex = CarIndex;
            colorLock[i].SetColorLock();
            CarBuyBtn.SetActive(false);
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
    /// Works like SetCarColor, but for the wheel material and WheelLock/WheelPrice.
    /// </summary>
    public void SetWheelColor(int colorIndex)
    {
        WheelIndex = colorIndex;
        i = PlayerPrefs.GetInt("CurrentCarIndex");
        if (colorLock[i].WheelLock[WheelIndex] == false)
        {
            WheelColor[i].color = color[WheelIndex];
            colorLock[i].SetWheelLockIndex(WheelIndex);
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
                CoinText[l].text = colorLock[i].WheelPrice[WheelIndex].ToString();
            }
            WheelColor[i].color = color[WheelIndex];
        }
    }
    /// <summary>
    /// Works like SetCarColor, but applies the colour to all three smoke particle systems.
    /// startColor changes take effect through the MainModule struct copy, because that struct
    /// writes straight back to the particle system.
    /// </summary>
    public void SetSmokeColor(int colorIndex)
    {
        SmokeIndex = colorIndex;
        i = PlayerPrefs.GetInt("CurrentCarIndex");
        if (colorLock[i].SmokeLock[SmokeIndex] == false)
        {
            var col = wheelSmokeSys.main;
            var col1 = wheelSmokeLeftSys.main;
            var col2 = wheelSmokeRightSys.main;
            col.startColor = color[SmokeIndex];
            col1.startColor = color[SmokeIndex];
            col2.startColor = color[SmokeIndex];

            colorLock[i].SetSmokeLockIndex(SmokeIndex);
            SmokeBuyBtn.SetActive(false);
            int k;
            for (k = 0; k < CoinText.Length; k++)
            {
                yetersiz[k].text = CoinText[k].text = string.Empty;
            }
        }
        else
        {
            SmokeBuyBtn.SetActive(true);
            for (int l = 0; l < CoinText.Length; l++)
            {
                CoinText[l].text = colorLock[i].SmokePrice[SmokeIndex].ToString();
            }
            var col = wheelSmokeSys.main;
            var col1 = wheelSmokeLeftSys.main;
            var col2 = wheelSmokeRightSys.main;
            col.startColor = color[SmokeIndex];
            col1.startColor = color[SmokeIndex];
            col2.startColor = color[SmokeIndex];
        }
    }
    /// <summary>
    /// Works like CarColorBuy, but for WheelIndex, which is set by SetWheelColor.
    /// </summary>
    public void WheelColorBuy()
    {
        i = PlayerPrefs.GetInt("CurrentCarIndex");
        
        int currentCoin = PlayerPrefs.GetInt("_coin");
        
        int currentPrice = colorLock[i].WheelPrice[WheelIndex];
        
        if (currentPrice <= currentCoin)
        {
            int lastCoin = currentCoin - currentPrice;
            PlayerPrefs.SetInt("_coin", lastCoin);
            colorLock[i].WheelLock[WheelIndex] = false;
            colorLock[i].WheelLockIndex = WheelIndex;
            colorLock[i].SetColorLock();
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
    /// Works like CarColorBuy, but for SmokeIndex. Only wheelSmokeSys is recoloured here, because
    /// the left and right systems already show the previewed colour from SetSmokeColor.
    /// </summary>
    public void SmokeColorBuy()
    {
        i = PlayerPrefs.GetInt("CurrentCarIndex");

        int currentCoin = PlayerPrefs.GetInt("_coin");

        int currentPrice = colorLock[i].SmokePrice[SmokeIndex];

        if (currentPrice <= currentCoin)
        {
            int lastCoin = currentCoin - currentPrice;
            PlayerPrefs.SetInt("_coin", lastCoin);
            colorLock[i].SmokeLock[SmokeIndex] = false;
            colorLock[i].SmokeLockIndex = SmokeIndex;
            colorLock[i].SetColorLock();
            var col = wheelSmokeSys.main;
            col.startColor = color[SmokeIndex];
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
    /// Switching panels stops the preview smoke and wheel spin that OpenParticlePanel started, and
    /// hides the other buy buttons so that a stale purchase cannot be triggered.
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
        // panel. On first open, WheelIndex defaults to 0.
        SetWheelColor(WheelIndex);
    }

    /// <summary>
    /// Reopens whichever tab's toggle is on. If no toggle is on, no panel is opened.
    /// </summary>
    public void OpenCustomization()
    {
        MainMenu.SetActive(false);
        CustomizationMenu.SetActive(true);
        if (smokeTgl.isOn)
            OpenParticlePanel();
        else if (carTgl.isOn)
            OpenCarColorPanel();
        else if (wheelTgl.isOn)
            OpenWheelColorPanel();
        
    }
    
    /// <summary>
    /// Reverts any unpurchased previews to the saved selections for car i. This relies on i having
    /// been set by an earlier call in this session.
    /// </summary>
    public void CloseCustomization()
    {
        CustomizationMenu.SetActive(false);
        CarColor[i].color = color[colorLock[i].CarLockIndex];
        WheelColor[i].color = color[colorLock[i].WheelLockIndex];
        var col = wheelSmokeSys.main;
        var col1 = wheelSmokeLeftSys.main;
        var col2 = wheelSmokeRightSys.main;
        col.startColor = color[colorLock[i].SmokeLockIndex];
        col1.startColor = color[colorLock[i].SmokeLockIndex];
        col2.startColor = color[colorLock[i].SmokeLockIndex];
        MainMenu.SetActive(true);
        wheelSmokeLeftSys.Stop();
        wheelSmokeRightSys.Stop();
        wheelSpin = false;
        CarBuyBtn.SetActive(false);
        WheelBuyBtn.SetActive(false);
        SmokeBuyBtn.SetActive(false);
    }

    /// <summary>
    /// Moves the smoke emitters to the current car's wheels and starts the preview. The spin in
    /// FixedUpdate only runs while wheelSpin is true.
    /// </summary>
    public void OpenParticlePanel()
    {
        i = PlayerPrefs.GetInt("CurrentCarIndex");
        wheelSmokeLeft.position = WheelLeft[i].position;
        wheelSmokeRight.position = WheelRight[i].position;

        var col1 = wheelSmokeLeftSys.main;
        var col2 = wheelSmokeRightSys.main;
        col1.startColor = color[colorLock[i].SmokeLockIndex];
        col2.startColor = color[colorLock[i].SmokeLockIndex];

        wheelSmokeSys.Play();
        wheelSmokeLeftSys.Play();
        wheelSmokeRightSys.Play();
        CarColorPanel.SetActive(false);
        WheelColorPanel.SetActive(false);
        SmokeColorPanel.SetActive(true);
        wheelSpin = true;
        WheelBuyBtn.SetActive(false);
        CarBuyBtn.SetActive(false);
        
    }

    /// <summary>
    /// In FixedUpdate, Time.deltaTime returns the fixed timestep, so the spin is 400 degrees per
    /// second of game time. For example, with a 0.02 s step the wheel turns 8 degrees per tick.
    /// </summary>
    private void FixedUpdate()
    {
        if (wheelSpin)
        {
            WheelLeft[i].Rotate(400 * Time.deltaTime, 0, 0);
            WheelRight[i].Rotate(400 * Time.deltaTime, 0, 0);
        }
    }
}
