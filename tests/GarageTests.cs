using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class GarageTests : GameTest
{
    [Fact]
    public void WalletShowsFirstLaunchBalancesRereadsThemAndKeepsThemAfterQuit()
    {
        var pref = Get<PlayerPref>();
        // First launch starts at 1000 cash and 100 gold, and every label in Cash and Gold must
        // show it, not just the first.
        Assert.All(pref.Cash, t => Assert.Equal("1000", t.text));
        Assert.All(pref.Gold, t => Assert.Equal("100", t.text));
        // _coin holds the cash balance, and Reflesh rereads it into every label.
        PlayerPrefs.SetInt("_coin", 1234);
        Run("PlayerPref.Reflesh");
        Assert.All(pref.Cash, t => Assert.Equal("1234", t.text));
        // Restart keeps PlayerPrefs, so the written 1234 survives and gold stays at its
        // first-launch 100.
        Restart();
        Assert.Equal("1234", Get<PlayerPref>().Cash[0].text);
        Assert.Equal("100", Get<PlayerPref>().Gold[1].text);
    }

    [Fact]
    public void TopUpAddsCashAndGoldAndReportsTheMillionAchievement()
    {
        // Hack adds 100000 to each balance: cash goes from 1000 to 101000 and gold from 100 to
        // 100100, still short of the million achievement.
        Run("PlayerPref.Hack");
        Assert.Equal("101000", Get<PlayerPref>().Cash[0].text);
        Assert.Equal("100100", Get<PlayerPref>().Gold[0].text);
        Assert.Empty(Social.reports);
        PlayerPrefs.SetInt("_coin", 900000);
        // Reflesh first rereads the stored 900000, so the 100000 top-up reaches exactly 1000000,
        // the achievement threshold.
        Run("PlayerPref.Reflesh", "PlayerPref.Hack");
        Assert.Equal(1000000, PlayerPrefs.GetInt("_coin"));
        Assert.Contains("achievement_1m_cash 100", Social.reports);
    }

    [Fact]
    public void MenuButtonsShowAndHideTheirPanelsAndTheCameraOrbit()
    {
        // Each tap must show one panel and hide the one it left. The camera orbit stays on only
        // for the main menu and the upgrade screen.
        var steps = new (string tap, string shown, string hidden, bool orbit)[]
        {
            ("OpenSettings", "Settings", "MainMenu", false),
            ("SettingsToGraphic", "Settings_graphic", "Settings", false),
            ("SettingsGraphicBackToSettings", "Settings", "Settings_graphic", false),
            ("SettingsToSound", "Settings_sound", "Settings", false),
            ("SettingsSoundBackToSettings", "Settings", "Settings_sound", false),
            ("SettingsToControl", "Settings_control", "Settings", false),
            ("SettingsControlBackToSettings", "Settings", "Settings_control", false),
            ("SettingBackToMain", "MainMenu", "Settings", true),
            ("OpenUpgrade", "Upgrade", "MainMenu", true),
            ("UpgradeBackToMain", "MainMenu", "Upgrade", true),
            ("OpenMapSelect", "MapSelect", "MainMenu", false),
            ("BackMapSelectToMainMenu", "MainMenu", "MapSelect", true),
            ("OpenCarSelect", "CarSelect", "MainMenu", false),
            ("BackCarSelectToMainMenu", "MainMenu", "CarSelect", true),
        };
        foreach (var s in steps)
        {
            Run("MenuControl." + s.tap);
            Assert.True(Obj(s.shown).activeSelf, s.tap);
            Assert.False(Obj(s.hidden).activeSelf, s.tap);
            Assert.Equal(s.orbit, Obj("CameraOrbit").activeSelf);
        }
    }

    [Fact]
    public void GarageShowsLockedCarsWithPriceAndStockSpecAndRemembersTheCar()
    {
        var buy = Get<CarSelectAndBuy>();
        // Car 1 is owned from the start, so Play works.
        Assert.Equal("Car 1/3", buy.carText.text);
        Assert.True(buy.play.interactable);
        Run("CarSelectAndBuy.NextCar");
        Assert.Equal("Car 2/3", buy.carText.text);
        Assert.True(buy.Lock.activeSelf);
        // Car 2 is locked at 5000 cash, and its spec shows the stock 220 KM/H. No button that uses
        // the car may work.
        Assert.Equal("5000 Cash", buy.LockText.text);
        Assert.Equal("220 KM/H", Get<CarUpgrade>().MaintopSpeed.text);
        Assert.True(buy.MainMenuSpec.activeSelf);
        Assert.False(buy.play.interactable || buy.upgrade.interactable || buy.custom.interactable);
        // Upgrading a locked car is refused and the panel stays closed.
        Run("MenuControl.OpenUpgrade");
        Assert.False(Obj("Upgrade").activeSelf);
        // Two more NextCar from car 2 stop at car 3, the last one. The saved index is zero-based,
        // so it is 2.
        Run("CarSelectAndBuy.NextCar", "CarSelectAndBuy.NextCar");
        Assert.Equal("Car 3/3", buy.carText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentCarIndex"));
        Restart();
        buy = Get<CarSelectAndBuy>();
        Assert.Equal("Car 3/3", buy.carText.text);
        Assert.True(buy.Car[2].activeSelf);
        // Car 3 is priced in gold, which its label calls Money.
        Assert.Equal("200 Money", buy.LockText.text);
        // Three BackCar from car 3 stop at car 1, which shows no lock.
        Run("CarSelectAndBuy.BackCar", "CarSelectAndBuy.BackCar", "CarSelectAndBuy.BackCar");
        Assert.Equal("Car 1/3", buy.carText.text);
        Assert.False(buy.Lock.activeSelf);
    }

    [Fact]
    public void BuyingACarPaysItsCashPriceUnlocksAndSavesIt()
    {
        var buy = Get<CarSelectAndBuy>();
        // The starting 1000 cash cannot pay 5000, so the message shows and the car stays locked.
        Run("CarSelectAndBuy.NextCar", "CarSelectAndBuy.Buy");
        Assert.Equal("Not Enough Cash", buy.LockYetersiz.text);
        Assert.True(buy.CarLock[1]);
        // After the top-up, 101000 − 5000 leaves 96000 cash and gold stays at 100100. The saved
        // lock array clears index 1 only.
        Run("PlayerPref.Hack", "CarSelectAndBuy.Buy");
        Assert.False(buy.Lock.activeSelf);
        Assert.True(buy.play.interactable);
        Assert.Equal(new[] { false, false, true }, PlayerPrefsX.GetBoolArray("CarLock"));
        Assert.Equal("96000", Get<PlayerPref>().Cash[0].text);
        Assert.Equal("100100", Get<PlayerPref>().Gold[0].text);
    }

    [Fact]
    public void ACarPricedInGoldIsPaidFromGold()
    {
        var buy = Get<CarSelectAndBuy>();
        // SelectBtn is zero-based. Car index 2 costs 200 gold, more than the 100 held at start.
        Run("CarSelectAndBuy.SelectBtn 2", "CarSelectAndBuy.Buy");
        Assert.Equal("Not Enough Gold", buy.LockYetersiz.text);
        Assert.True(buy.CarLock[2]);
        // The car is paid from gold, 100100 − 200 = 99900, and cash stays at 101000.
        Run("PlayerPref.Hack", "CarSelectAndBuy.Buy");
        Assert.False(buy.CarLock[2]);
        Assert.Equal("101000", Get<PlayerPref>().Cash[0].text);
        Assert.Equal("99900", Get<PlayerPref>().Gold[0].text);
    }

    [Fact]
    public void CarListScrollsWithHalfTheDragAndArrowsAndSelectsACar()
    {
        var list = Get<CarSelectMenu>();
        // A 40-pixel vertical drag scrolls the list by half of it, 20.
        Run("MenuControl.OpenCarSelect", "touch 0 40");
        Assert.Equal(20, list.y);
        Assert.Equal(20, list.cars.transform.localPosition.y);
        // Holding the down arrow for 0.1 s adds 25, so the keys scroll at 250 per second.
        Run("key DownArrow 0.1");
        Assert.Equal(45, list.y);
        // Picking a car from the list returns to the main menu with that car shown.
        Run("CarSelectAndBuy.SelectBtn 1");
        Assert.True(Obj("MainMenu").activeSelf);
        Assert.False(Obj("CarSelect").activeSelf);
        Assert.True(Get<CarSelectAndBuy>().Car[1].activeSelf);
        Assert.False(Get<CarSelectAndBuy>().Car[0].activeSelf);
        Assert.Equal("Car 2/3", Get<CarSelectAndBuy>().carText.text);
    }

    [Fact]
    public void CarListIsHeldBetweenZeroAndItsLimit()
    {
        var list = Get<CarSelectMenu>();
        // The up arrow cannot take the list below 0, and an oversized drag stops at yLimit. The
        // list's position follows y.
        Run("MenuControl.OpenCarSelect", "key UpArrow 0.2");
        Assert.Equal(0, list.y);
        Run("touch 0 5000");
        Assert.Equal(list.yLimit, list.y);
        Assert.Equal(list.yLimit, list.cars.transform.localPosition.y);
    }

    [Fact]
    public void UpgradeShopPreviewsBuysAndKeepsPackagesAcrossLoads()
    {
        var up = Get<CarUpgrade>();
        // Turbo costs 2000 against 1000 cash. Previewing it shows the lock, and buying it fails
        // with nothing saved or charged.
        Run("MenuControl.OpenUpgrade", "CarUpgrade.Turbo true");
        Assert.True(up.LockObj.activeSelf);
        Assert.Equal("2000 Coin", up.priceText.text);
        Assert.Equal("TURBO", up.packageName.text);
        Run("CarUpgrade.OpenPackage");
        Assert.Equal("Yetersiz Coin", up.YetersizText.text);
        Run("CarUpgrade.BackPackage");
        Assert.Equal(0, PlayerPrefs.GetInt("LockIndex.0"));
        Assert.Equal(1000, PlayerPrefs.GetInt("_coin"));
        // Stock is owned from the start, so selecting it hides the lock.
        Run("CarUpgrade.Stock true");
        Assert.False(up.LockObj.activeSelf);
        // After the top-up, Turbo is bought for 2000, 101000 − 2000 = 99000, and LockIndex.0
        // records package 1 for car 0.
        Run("PlayerPref.Hack", "CarUpgrade.Turbo true", "CarUpgrade.OpenPackage");
        Assert.False(up.LockObj.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("LockIndex.0"));
        Assert.Equal("99000", Get<PlayerPref>().Cash[0].text);
        // After a restart the saved package is selected, together with its 215 KM/H figure.
        Restart();
        up = Get<CarUpgrade>();
        Assert.Equal("TURBO", up.packageName.text);
        Assert.True(up.package[1].isOn);
        Assert.Equal("215 KM/H", up.topSpeed.text);
        // Racing is bought, while Drift is only previewed. After BackPackage and UpEnterBut,
        // Racing is still the selected package.
        Run("CarUpgrade.Racing true", "CarUpgrade.OpenPackage", "CarUpgrade.Drift true", "CarUpgrade.BackPackage", "CarUpgrade.UpEnterBut");
        Assert.Equal("RACING", up.packageName.text);
        Assert.True(up.package[2].isOn);
        Assert.False(up.LockObj.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("LockIndex.0"));
        Run("CarUpgrade.Turbo true");
        Assert.False(up.LockObj.activeSelf);
        // Turbo is now owned, so selecting it shows no lock. The saved array has packages 0 to 2
        // unlocked and 3 and 4 locked.
        Assert.Equal(new[] { false, false, false, true, true }, PlayerPrefsX.GetBoolArray("CarUPLock.0"));
        Assert.Equal(1, PlayerPrefs.GetInt("LockIndex.0"));
        Run("CarUpgrade.MainMenuReflesh");
        Assert.Equal("200 KM/H", up.MaintopSpeed.text);
    }

    [Fact]
    public void CustomizationPreviewsBuysRevertsAndRestoresColours()
    {
        var custom = Get<Customization>();
        Run("Customization.OpenCustomization");
        Assert.True(custom.CarColorPanel.activeSelf);
        // Colour 1 costs 500 and is only previewed, so closing puts back the earlier colour, whose
        // blue is 1.
        Run("Customization.SetCarColor 1");
        Assert.True(custom.CarBuyBtn.activeSelf);
        Assert.Equal("500", custom.CoinText[0].text);
        Assert.Equal(1, custom.CarColor[0].color.r + custom.CarColor[0].color.g);
        Run("Customization.CloseCustomization");
        Assert.Equal(1, custom.CarColor[0].color.b);
        // Buying car colour 1 and wheel colour 1 at 500 each spends all 1000 cash.
        Run("Customization.OpenCustomization", "Customization.SetCarColor 1", "Customization.CarColorBuy",
            "Customization.OpenWheelColorPanel", "Customization.SetWheelColor 1", "Customization.WheelColorBuy");
        Assert.Equal(0, PlayerPrefs.GetInt("_coin"));
        // Wheel colour 2 is only previewed, so closing returns the wheels to the bought red.
        Run("Customization.SetWheelColor 2", "Customization.CloseCustomization");
        Assert.Equal("RGBA(1, 0, 0, 1)", custom.WheelColor[0].color.ToString());
        Assert.False(custom.CarBuyBtn.activeSelf);
        // The bought colours and the car colour unlock survive a restart.
        Restart();
        custom = Get<Customization>();
        Assert.Equal("RGBA(1, 0, 0, 1)", custom.CarColor[0].color.ToString());
        Assert.Equal("RGBA(1, 0, 0, 1)", custom.WheelColor[0].color.ToString());
        Assert.False(Get<ColorLock>().CarLock[1]);
    }

    [Fact]
    public void CustomizationRefusesWhatCashCannotPayAndSpinsWheelsForSmoke()
    {
        var custom = Get<Customization>();
        // Smoke colour 3 cannot be paid from 1000 cash. The buy is refused with the message, and
        // the buy button stays.
        Run("Customization.OpenCustomization", "Customization.OpenParticlePanel", "Customization.SetSmokeColor 3", "Customization.SmokeColorBuy");
        Assert.False(custom.CarColorPanel.activeSelf);
        Assert.Equal("Yetersiz Coin", custom.yetersiz[0].text);
        Assert.True(custom.SmokeBuyBtn.activeSelf);
        // While the smoke panel is open, the colour is previewed on the particles and the wheels
        // spin to show it, at 40° per 0.1 s.
        Assert.Equal(0, custom.wheelSmokeLeftSys.main.startColor.r);
        Assert.True(custom.wheelSmokeSys.isPlaying);
        Assert.Equal(custom.WheelRight[0].position.x, custom.wheelSmokeRight.position.x);
        float spin = custom.WheelLeft[0].localRotation.eulerAngles.x;
        Run("wait 0.1");
        Assert.Equal(spin + 40, custom.WheelLeft[0].localRotation.eulerAngles.x, 2);
        // Leaving the smoke panel stops both the smoke and the spin, so the angle is unchanged
        // after another 0.1 s.
        Run("Customization.OpenCarColorPanel", "wait 0.1");
        Assert.False(custom.SmokeColorPanel.activeSelf || custom.SmokeBuyBtn.activeSelf);
        Assert.False(custom.wheelSmokeLeftSys.isPlaying);
        Assert.Equal(spin + 40, custom.WheelLeft[0].localRotation.eulerAngles.x, 2);
        // Closing restores the previous smoke colour, whose red is 1, and no cash was taken.
        Run("Customization.CloseCustomization");
        Assert.Equal(1, custom.wheelSmokeRightSys.main.startColor.r);
        Assert.Equal(1000, PlayerPrefs.GetInt("_coin"));
    }

    [Fact]
    public void MapSelectShowsLocksBuysMapsAndLoadsTheTrackWithProgress()
    {
        var maps = Get<MapSelectMenu>();
        // Map index 1 starts locked. PlayMap counts from 1, so PlayMap 2 is that map and must not
        // load.
        Assert.True(maps.lockedObj[1].activeSelf);
        Assert.False(maps.mapButton[1].interactable);
        Run("MapSelectMenu.PlayMap 2");
        Assert.False(maps.loadingScreen.activeSelf);
        Run("MapSelectMenu.BuyMap 1");
        Assert.True(maps.lockedMap[1]);
        // Map index 1 costs 5000, so 101000 − 5000 leaves 96000.
        Run("PlayerPref.Hack", "MapSelectMenu.BuyMap 1");
        Assert.False(maps.lockedObj[1].activeSelf);
        Assert.True(maps.mapButton[1].interactable);
        Assert.Equal("96000", Get<PlayerPref>().Cash[0].text);
        Restart();
        maps = Get<MapSelectMenu>();
        Assert.True(maps.mapButton[1].interactable);
        Assert.False(maps.mapButton[2].interactable);
        // The loading bar rises a third per 0.02 s step, and the track is loaded once the bar is
        // full.
        Run("MapSelectMenu.PlayMap 2");
        Assert.True(maps.loadingScreen.activeSelf);
        Assert.Equal(0.333f, maps.slide.value, 3);
        Run("wait 0.02");
        Assert.Equal(0.667f, maps.slide.value, 3);
        Run("wait 0.04");
        Assert.Equal(1f, maps.slide.value);
        Assert.NotNull(Object.FindObjectOfType<PlayMaster>());
    }

    [Fact]
    public void PurchaseScreenOpensOnEitherTabSwitchesAndGoesBack()
    {
        var tabs = Get<CashGoldSwitch>();
        // Opening a tab hides the menu, shows the purchase screen, and switches both the content
        // and the toggle.
        Run("CashGoldSwitch.OpenGold");
        Assert.True(tabs.Purchsase.activeSelf && tabs.GoldObj.activeSelf && tabs.GoldTog.isOn);
        Assert.False(tabs.Menu.activeSelf || tabs.CashObj.activeSelf || tabs.CashTog.isOn);
        Run("CashGoldSwitch.Cash");
        Assert.True(tabs.CashObj.activeSelf && !tabs.GoldObj.activeSelf);
        Run("CashGoldSwitch.BackToMenu", "CashGoldSwitch.OpenCash");
        Assert.True(tabs.CashTog.isOn && !tabs.GoldTog.isOn && tabs.CashObj.activeSelf);
        Run("CashGoldSwitch.Gold", "CashGoldSwitch.BackToMenu");
        Assert.True(tabs.Menu.activeSelf && !tabs.Purchsase.activeSelf);
    }

    [Fact]
    public void ControlSettingsApplyAndSaveSteeringAndSensitivity()
    {
        // The defaults are accelerometer steering and a sensitivity of 2.
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.Equal(2, RCC_Settings.Instance.gyroSensitivity);
        Run("ControlSettings.ButtonCon true");
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering || RCC_Settings.Instance.useSteeringWheelForSteering);
        // Sensitivity is applied only when SliderValueSet runs after the slider changes.
        Run("ControlSettings.SteerCon true", "set ControlSettings.Sensitivity.value 3.5", "ControlSettings.SliderValueSet");
        Assert.Equal(3.5f, RCC_Settings.Instance.gyroSensitivity);
        // The steering choice and sensitivity come back from the saved settings. The accelerometer
        // is saved as ID 0.
        Restart();
        var controls = Get<ControlSettings>();
        Assert.True(controls.controlT[2].isOn);
        Assert.False(controls.controlT[0].isOn);
        Assert.Equal(3.5f, controls.Sensitivity.value);
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering);
        Run("ControlSettings.AccelerometerCon false");
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.Equal(0, PlayerPrefs.GetInt("_ControlSettingsID"));
    }

    [Fact]
    public void RewardedVideosPayOnlyWhenWatchedToTheEnd()
    {
        // A video watched to the end pays 1000 for cash and 50 for gold.
        Run("ADSManager.RewardedCashVideo", "ADSManager.RewardedGoldVideo");
        Assert.Equal("2000", Get<PlayerPref>().Cash[0].text);
        Assert.Equal("150", Get<PlayerPref>().Gold[0].text);
        // Skipped or failed videos pay nothing.
        Run("set Advertisement.result Skipped", "ADSManager.RewardedCashVideo", "set Advertisement.result Failed", "ADSManager.RewardedGoldVideo");
        Assert.Equal(2000, PlayerPrefs.GetInt("_coin"));
        Assert.Equal(150, PlayerPrefs.GetInt("_money"));
    }

    [Fact]
    public void StoreAnswersUnpaidAndOnlyAPaidPurchaseAddsItsAmount()
    {
        // Until UnityPurchasing.pays is set, the store answers unpaid, so the balances stay at
        // their first-launch values.
        Run("IAPManager.BuyCash 1", "IAPManager.BuyGold 0");
        Assert.Equal(1000, PlayerPrefs.GetInt("_coin"));
        Assert.Equal(100, PlayerPrefs.GetInt("_money"));
        UnityPurchasing.pays = true;
        // Once paid, cash item 1 adds 50000 and gold item 0 adds 100.
        Run("IAPManager.BuyCash 1", "IAPManager.BuyGold 0");
        Assert.Equal("51000", Get<PlayerPref>().Cash[0].text);
        Assert.Equal("200", Get<PlayerPref>().Gold[0].text);
    }

    [Fact]
    public void OrbitCameraTurnsFollowsDragZoomsTiltsAndCirclesItsTarget()
    {
        var orbit = Get<MyCameraOrbit>();
        float x = orbit.x;
        // The orbit turns by itself at 15° per second.
        Run("wait 1");
        Assert.Equal(x - 15, orbit.x, 1);
        // A 10-pixel horizontal drag adds 10 × 5 × 5.5 × 0.02 = 5.5°, where 5.5 is the starting
        // distance.
        Run("touch 10 0");
        Assert.Equal(x - 15 + 10 * 5 * 5.5f * 0.02f, orbit.x, 1);
        // A pinch of 10 zooms in by 1, from 5.5 to 4.5.
        Run("pinch 10");
        Assert.Equal(5.5f - 1, orbit.distance, 3);
        // Tilting rolls the camera, and the camera stays exactly distance from the target.
        Run("tilt 0.5", "wait 1");
        Assert.NotEqual(0, orbit.Camera.rotation.eulerAngles.z);
        var o = orbit.Camera.position - orbit.target.position;
        Assert.Equal(orbit.distance, System.Math.Sqrt(o.x * o.x + o.y * o.y + o.z * o.z), 3);
    }

    [Fact]
    public void OrbitZoomIsHeldWithinItsDistanceLimits()
    {
        var orbit = Get<MyCameraOrbit>();
        // Extreme pinches and drags stop at the limits instead of passing them.
        Run("pinch 100");
        Assert.Equal(orbit.distanceMin, orbit.distance);
        Run("pinch -100");
        Assert.Equal(orbit.distanceMax, orbit.distance);
        Run("touch 0 -1000");
        Assert.Equal(orbit.yMaxLimit, orbit.y);
    }
}
