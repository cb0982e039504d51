using UnityEngine;

/// <summary>
/// Sits on the car: while IsNitro is set (GamePlayScript.NoseClicked), the car gains speed along
/// its forward direction each frame.
/// </summary>
public class VehicleNitro : MonoBehaviour
{
	// The same flag as GamePlayScript.IsNitro, which each level clears on Start.
	public static bool IsNitro
	{
		get { return GamePlayScript.IsNitro; }
		set { GamePlayScript.IsNitro = value; }
	}
	public float acceleration = 10f;

	void Update()
	{
		if (IsNitro)
		{
			GetComponent<Rigidbody>().velocity += transform.forward * acceleration * Time.deltaTime;
		}
	}
}
