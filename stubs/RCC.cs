// Stand-in for Realistic Car Controller (the car physics plug-in): its settings, scene manager,
// car controller flags and the camera that follows the active car. There is no tyre or engine
// simulation: the car moves by its Rigidbody's velocity.
using UnityEngine;

public class RCC_Settings
{
	public enum BehaviorType { Simulator, Drift }
	public static RCC_Settings Instance = new RCC_Settings();
	public BehaviorType behaviorType;
}

public class RCC_SceneManager
{
	public static RCC_SceneManager Instance = new RCC_SceneManager();
	/// <summary>The controller of the active car.</summary>
	public RCC_CarControllerV3 activePlayerVehicle => Object.FindObjectOfType<RCC_CarControllerV3>();
}

public class RCC_CarControllerV3 : MonoBehaviour
{
	public enum WheelType { FWD, RWD, AWD }
	public bool ABS, ESP, repairNow;
	public WheelType _wheelTypeChoise = WheelType.RWD;

	/// <summary>Puts the car upright, keeping its heading.</summary>
	public void ResetCar() => transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
}

public class RCC_Camera : MonoBehaviour
{
	public float distance = 6, height = 2;
	bool held;

	/// <summary>Keeps the main camera behind the active car, facing its way, unless held.</summary>
	void Update()
	{
		RCC_CarControllerV3 car = RCC_SceneManager.Instance.activePlayerVehicle;
		if (held || car == null || Camera.main == null) return;
		Camera.main.transform.position = car.transform.position - car.transform.forward * distance + Vector3.up * height;
		Camera.main.transform.rotation = car.transform.rotation;
	}

	/// <summary>Holds the camera where it is.</summary>
	public void SetCam() => held = true;
	/// <summary>Follows the car again.</summary>
	public void SetTPSCam() => held = false;
}
