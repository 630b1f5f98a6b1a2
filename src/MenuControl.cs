/*
 * Switches between the menu panels by toggling GameObjects, so each panel's buttons call one
 * method that hides the current panel and shows the next. Main, map select, car select and
 * settings each hide CameraOrbit while open and restore it on the way back to the main menu. The
 * graphic, sound and control panels sit under Settings and return there rather than to the main
 * menu.
 */
using UnityEngine;

public class MenuControl : MonoBehaviour {

	public GameObject CameraOrbit;
	public GameObject MainMenu;
	public GameObject Settings;
	public GameObject Settings_graphic;
	public GameObject Settings_sound;
	public GameObject Settings_control;
	public GameObject Upgrade;
	public GameObject MapSelect;
	public GameObject CarSelect;
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// The caller must be on the main menu, since only MainMenu and CameraOrbit are hidden here.
	/// </summary>
	public void OpenSettings()
	{
		MainMenu.SetActive(false);
		CameraOrbit.SetActive(false);
		Settings.SetActive(true);
	}

	public void SettingBackToMain()
	{
		Settings.SetActive(false);
		CameraOrbit.SetActive(true);
		MainMenu.SetActive(true);
	}

	/// <summary>
	/// These sub-panel methods leave CameraOrbit as it is, which stays hidden because OpenSettings
	/// already turned it off.
	/// </summary>
	public void SettingsToGraphic()
	{
		Settings.SetActive(false);
		Settings_graphic.SetActive(true);
	}

	public void SettingsToSound()
	{
		Settings.SetActive(false);
		Settings_sound.SetActive(true);
	}

	public void SettingsToControl()
	{
		Settings.SetActive(false);
		Settings_control.SetActive(true);
	}

	public void SettingsGraphicBackToSettings()
	{
		Settings_graphic.SetActive(false);
		Settings.SetActive(true);
	}

	public void SettingsSoundBackToSettings()
	{
		Settings_sound.SetActive(false);
		Settings.SetActive(true);
	}


	public void SettingsControlBackToSettings()
	{
		Settings_control.SetActive(false);
		Settings.SetActive(true);
	}

	/// <summary>
	/// Unlike the other screens, Upgrade keeps CameraOrbit running, and UpgradeBackToMain leaves it
	/// untouched as well.
	/// </summary>
	public void OpenUpgrade()
	{
		MainMenu.SetActive(false);
		Upgrade.SetActive(true);
	}

	public void UpgradeBackToMain()
	{
		Upgrade.SetActive(false);
		MainMenu.SetActive(true);
	}

	public void OpenMapSelect()
	{
		MainMenu.SetActive(false);
		CameraOrbit.SetActive(false);
		MapSelect.SetActive(true);
	}
	public void BackMapSelectToMainMenu()
	{
		MapSelect.SetActive(false);
		CameraOrbit.SetActive(true);
		MainMenu.SetActive(true);
	}

	public void OpenCarSelect()
	{
		MainMenu.SetActive(false);
		CameraOrbit.SetActive(false);
		CarSelect.SetActive(true);
	}
	public void BackCarSelectToMainMenu()
	{
		CarSelect.SetActive(false);
		CameraOrbit.SetActive(true);
		MainMenu.SetActive(true);
	}

}
