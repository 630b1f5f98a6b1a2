/*
 * Spawns the car chosen in saved settings at the object tagged StartPoint, then sets its
 * controller and rigidbody from one of five upgrade tiers. The car index comes from
 * "CurrentCarIndex" and the tier from "LockIndex.<index>". PlayerPrefs returns 0 for unset keys,
 * so car 0 with Stock stats is the fallback. The car and UpCar arrays are read with the same
 * index.
 */
using UnityEngine;
using static CarUpgrade;

public class PlayMaster : MonoBehaviour
{
	// INSTANSITTE THE CAR


	public GameObject[] car;

	/// <summary>
	/// Each tier array holds max speed at 0, two torque factors at 1 and 2, and mass at 3.
	/// </summary>
	public UpgradePackage[] UpCar;

	/// <summary>
	/// When true, both headlight beams are switched off after tuning, whatever the tier.
	/// </summary>
	public bool gunduz;
	public GameObject _insCar;

	private void Awake()
	{
		int carIndex = PlayerPrefs.GetInt("CurrentCarIndex");

		// Instantiated as a child of StartPoint, so the prefab's position is taken relative to
		// that object.
		this._insCar = Instantiate<GameObject>(this.car[carIndex], GameObject.FindGameObjectWithTag("StartPoint").transform);
		rcc = _insCar.GetComponent<RCC_CarControllerV3>();

		// For car 3 the key is "LockIndex.3". Values outside 0 to 4 match no branch, so the prefab
		// keeps its own settings.
		int lockIndex = PlayerPrefs.GetInt("LockIndex." + carIndex.ToString());

		if (lockIndex == 0)
		{
			// Engine and brake torque get the same value, factor 1 times factor 2 over 40. For
			// example, 200 and 8 give 40.
			rcc.engineTorque = (this.UpCar[carIndex].Stock[1] * this.UpCar[carIndex].Stock[2]) / 40f;
			rcc.brakeTorque = (this.UpCar[carIndex].Stock[1] * this.UpCar[carIndex].Stock[2]) / 40f;
			rcc.maxspeed = this.UpCar[carIndex].Stock[0];
			_insCar.GetComponent<Rigidbody>().mass = this.UpCar[carIndex].Stock[3];
			if (this.gunduz)
			{
				this.rcc.lowBeamHeadLightsOn = false;
				this.rcc.highBeamHeadLightsOn = false;
			}
		}

		if (lockIndex == 1)
		{
			// Same mapping as Stock, using the Turbo stats.
			rcc.engineTorque = (this.UpCar[carIndex].Turbo[1] * this.UpCar[carIndex].Turbo[2]) / 40f;
			rcc.brakeTorque = (this.UpCar[carIndex].Turbo[1] * this.UpCar[carIndex].Turbo[2]) / 40f;
			rcc.maxspeed = this.UpCar[carIndex].Turbo[0];
			_insCar.GetComponent<Rigidbody>().mass = this.UpCar[carIndex].Turbo[3];
			if (this.gunduz)
			{
				this.rcc.lowBeamHeadLightsOn = false;
				this.rcc.highBeamHeadLightsOn = false;
			}
		}

		if (lockIndex == 2)
		{
			 rcc.engineTorque = (this.UpCar[carIndex].Racing[1] * this.UpCar[carIndex].Racing[2]) / 40f;
			rcc.brakeTorque = (this.UpCar[carIndex].Racing[1] * this.UpCar[carIndex].Racing[2]) / 40f;
			rcc.maxspeed = this.UpCar[carIndex].Racing[0];
			_insCar.GetComponent<Rigidbody>().mass = this.UpCar[carIndex].Racing[3];
			if (this.gunduz)
			{
				this.rcc.lowBeamHeadLightsOn = false;
				this.rcc.highBeamHeadLightsOn = false;
			}
		}

		if (lockIndex == 3)
		{
			rcc.engineTorque = (this.UpCar[carIndex].Drift[1] * this.UpCar[carIndex].Drift[2]) / 40f;
			rcc.brakeTorque = (this.UpCar[carIndex].Drift[1] * this.UpCar[carIndex].Drift[2]) / 40f;
			rcc.maxspeed = this.UpCar[carIndex].Drift[0];
			_insCar.GetComponent<Rigidbody>().mass = this.UpCar[carIndex].Drift[3];
			if (this.gunduz)
			{
				this.rcc.lowBeamHeadLightsOn = false;
				this.rcc.highBeamHeadLightsOn = false;
			}
		}

		if (lockIndex == 4)
		{
			rcc.engineTorque = (this.UpCar[carIndex].Ultimate[1] * this.UpCar[carIndex].Ultimate[2]) / 40f;
			rcc.brakeTorque = (this.UpCar[carIndex].Ultimate[1] * this.UpCar[carIndex].Ultimate[2]) / 40f;
			rcc.maxspeed = this.UpCar[carIndex].Ultimate[0];
			_insCar.GetComponent<Rigidbody>().mass = this.UpCar[carIndex].Ultimate[3];
			if (this.gunduz)
			{
				this.rcc.lowBeamHeadLightsOn = false;
				this.rcc.highBeamHeadLightsOn = false;
			}
		}
	}

	/// <summary>
	/// Awake fills this from the spawned car, replacing any value set in the Inspector.
	/// </summary>
	public RCC_CarControllerV3 rcc;
}
