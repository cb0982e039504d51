using UnityEngine;

/// <summary>
/// Car manager of the City and Levels scenes: activates the car chosen by selectedCarNo and
/// makes it the car in play.
/// </summary>
public class VehicleManagerScript : MonoBehaviour
{
	public static GameObject SelectedCar;
	public static int selectedCarNo = 0;
	public GameObject[] Cars;

	void Awake()
	{
		SelectedCar = Cars[selectedCarNo];
		SelectedCar.SetActive(true);
	}
}
