// Stand-in for the car physics asset: its settings and car controller as plain fields. No physics
// runs; driftingNow and crasheOsman are set by whoever drives the run.
using UnityEngine;

public class RCC_Settings
{
    public static readonly RCC_Settings Instance = new RCC_Settings();
    public bool useAccelerometerForSteering, useSteeringWheelForSteering;
    public float gyroSensitivity = 1;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float engineTorque, brakeTorque, maxspeed;
    public bool lowBeamHeadLightsOn = true, highBeamHeadLightsOn = true;
    public bool driftingNow, crasheOsman;
}
