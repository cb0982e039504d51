/*
 * Reacts to trigger colliders by their tag. A checkpoint plays an effect and a flash, hides the
 * checkpoint and records its transform. An action switches the camera for 4 seconds. The complete
 * tag shows the completion screen once and freezes the selected car a second later. The finish tag
 * reports a failed stunt once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pointScript : MonoBehaviour
{
	public static bool over;
	LevelsHandlerScript lv;
	public GameObject flashImage;

	public GameObject PointEffect;
	GamePlayScript gm;
    bool isfinish;
	bool isComplete;

    GameController gameController;
	void OnEnable()
	{
		// The flags reset on every enable, so a re-enabled object can trigger complete and finish
		// again.
		isfinish = isComplete = false;
		lv = FindObjectOfType<LevelsHandlerScript>();
		gm = FindObjectOfType<GamePlayScript>();
		RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
	}



	void OnTriggerEnter(Collider other)
	{


		if (other.gameObject.tag == "checkpoint")
		{
			PointEffect.SetActive(true);
			// The effect sits 0.6 units below the checkpoint it marks.
			PointEffect.transform.position = new Vector3(other.gameObject.transform.position.x, other.gameObject.transform.position.y - 0.6f, other.gameObject.transform.position.z);
			StartCoroutine(startFlash());
			other.gameObject.SetActive(false);		
			// The transform stays valid after the object is deactivated, so it still serves as the
			// respawn reference.
			GamePlayScript.lastCheckpointPosition = other.gameObject.transform;
		}
		if (other.gameObject.tag == "action")
		{	
			StartCoroutine(changecam());
		}
		if (other.gameObject.tag == "complete" && !isComplete)
		{
			print ("Complete....");
			other.gameObject.SetActive (false); 
			isComplete = true;
			FindObjectOfType<GamePlayScript>().ShowGameComplete();
			// Invoke looks the method up by name, so renaming STOP_CAR would break this call.
			Invoke ("STOP_CAR",1f);
		}
		if (other.gameObject.tag == "finish" && !isfinish)
		{
            gm.FailetoStunt ();
            isfinish = true;
		}
	}

	IEnumerator startFlash()
	{
		flashImage.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		flashImage.SetActive(false);
		// The flash lasts 0.2 s, and the point effect stays on for 1.2 s in total.
		yield return new WaitForSeconds(1f);
		PointEffect.SetActive(false);
	}


	IEnumerator changecam (){
		FindObjectOfType<RCC_Camera>().SetCam();
		yield return new WaitForSeconds(4);
		FindObjectOfType<RCC_Camera>().SetTPSCam();
	}

	void GameOVER()
	{
		over = true;

		GamePlayScript.GameComplete = true;
	}

	void STOP_CAR()
	{

		// A kinematic Rigidbody is no longer moved by physics, so the car stops.
		VehicleManagerScript.SelectedCar.GetComponent<Rigidbody> ().isKinematic = true;
	}
	void GameOverCall()
	{
        print("Game OVER Called");
		if (over)
		{
			FindObjectOfType<GamePlayScript>().ShowGameOver();
			// Clearing the flag means the game-over screen appears once for each time GameOVER
			// sets it.
			over = false;
		}
	}
}
