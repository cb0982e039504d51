/*
 * Tracks the player car's drifting and reacts to what it hits or drives through during a level.
 * Each frame Update measures drift and feeds the distance into GameController's drift score.
 * Trigger and collision callbacks dispatch on the other object's tag to collect pickups, teleport
 * out of water, show or hide mode prompts, and advance checkpoints until a mode's completion or
 * fail method on GameController is called. State is shared through static fields such as isdrift,
 * nextPoint, isfinish and driftdistance, and through GameController's static checkpoint counters.
 * Start must run before any callback, since it finds the GameController and Rigidbody they use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DriftScript : MonoBehaviour
{
    public Text CheckPointCountText;
    /// <summary>
    /// Last frame's drift state. Update compares against it so the smoke particles are started or
    /// stopped only when the state changes, not every frame.
    /// </summary>
    public static bool isdrift;	
	public ParticleSystem[] smoke;
	GameController gameController;
	public static bool over;
    LevelsHandlerScript lv;
    GamePlayScript gm;
	public GameObject flashImage;
    public GameObject PointEffect;
	/// <summary>
	/// Index of the next child under GameController.SelectedPoint to activate when a checkpoint is
	/// hit. Start and each mode completion set it back to 1.
	/// </summary>
	public static int nextPoint;
	 public GameObject blastEffect;
	 /// <summary>
	 /// Set once a bomb or finish contact has reported failure, so FailetoStunt fires a single time
	 /// per level even if more contacts follow.
	 /// </summary>
	 public static bool isfinish;
	 Rigidbody rb;
	public AudioSource PointSound;
	 /// <summary>
	 /// Total drift distance in world units. Start doesn't reset it, and as a static it keeps
	 /// growing across scene loads while the app runs.
	 /// </summary>
	 public static float driftdistance =  0;
    void Start()
    {
		isfinish = false;
		nextPoint = 1;
		gameController = FindObjectOfType<GameController> ();
        lv = FindObjectOfType<LevelsHandlerScript>();
        gm = FindObjectOfType<GamePlayScript>();
		rb = GetComponent<Rigidbody>();
    }

	/// <summary>
	/// The car drifts while it moves with its velocity well off its heading. Drifting plays the
	/// smoke and adds the distance covered to driftdistance and, in drift mode, times
	/// driftingVal to GameController.driftAdd.
	/// </summary>
	void Update()
	{
		// Drift needs a speed above 3 and a heading more than 20 degrees off the velocity, so a
		// slow slide or straight driving doesn't count.
		bool drifting = rb.velocity.magnitude > 3f && Vector3.Angle(transform.forward, rb.velocity) > 20f;
		if (drifting)
		{
			// Distance covered this frame. For example, speed 10 at deltaTime 0.02 gives 0.2, and
			// with driftingVal 5 that adds 1.0 to driftAdd.
			float distance = rb.velocity.magnitude * Time.deltaTime;
			driftdistance += distance;
			if (GameController.isDrifting)
			{
				GameController.driftAdd += distance * GameController.driftingVal;
			}
		}
		if (drifting != isdrift)
		{
			foreach (ParticleSystem p in smoke)
			{
				if (drifting) p.Play(); else p.Stop();
			}
		}
		isdrift = drifting;
	}

    public void CheckPointsDispaly()
    {
        // Renders progress as "current / total", e.g. "3 / 10", the same format the checkpoint
        // handler writes.
        CheckPointCountText.text = GameController.currentPoint + " / " + GameController.Total_checkPoints;
    }

	IEnumerator ShowParticle(GameObject g)
	{
		PointEffect.SetActive (true);
		// Places the effect 8 units below the checkpoint that was hit. It is hidden again after
		// one second, here or by startFlash.
		PointEffect.transform.position=new Vector3(g.transform.position.x,g.transform.position.y-8,g.transform.position.z);

		yield return new WaitForSeconds (1f);
		PointEffect.SetActive (false);
	}
	IEnumerator DiamondPick(GameObject g)
	{
		g.SetActive (false);

		yield return new WaitForSeconds (30f);
		g.SetActive (true);
	}
	IEnumerator Cash(GameObject g)
	{
		g.SetActive (false);
		// Awards 100 cash through GameController before the 30-second wait, so the reward is
		// immediate and the pickup only reappears later.
		gameController.UpdateTotalGameCash (100);

		yield return new WaitForSeconds (30f);
		g.SetActive (true);
	}

	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "bomb") {
			// Only the first bomb contact spawns the blast and reports failure; isfinish blocks
			// repeats.
			if (!isfinish) {
				Instantiate (blastEffect, col.transform.position, Quaternion.identity);
				gameController.FailetoStunt ();
				isfinish = true;
			} 
		}

	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "water") {
			// Water sends the selected car back to GameController.carPosition with zero velocity.
			// The car is deactivated while its pose is changed and then reactivated.
			VehicleManagerScript.SelectedCar.SetActive (false);
			VehicleManagerScript.SelectedCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
			VehicleManagerScript.SelectedCar.transform.position = gameController.carPosition.transform.position;
			VehicleManagerScript.SelectedCar.transform.rotation =gameController.carPosition.transform.rotation;
			VehicleManagerScript.SelectedCar.SetActive (true);
		}
		if (other.gameObject.tag == "finish") {
			// The finish trigger reports failure the same way a bomb does, without the blast
			// effect, and is guarded by the same isfinish flag.
			if (!isfinish) {
				gameController.FailetoStunt ();
				isfinish = true;
			}
		}
		if (other.gameObject.tag == "diamond") {
			other.gameObject.SetActive (false);
			// Diamonds are kept in PlayerPrefs, and a missing key reads as 0, so the first pickup
			// stores 1.
			int d = PlayerPrefs.GetInt ("Diamonds");
			d++;
			PlayerPrefs.SetInt ("Diamonds", d);
			gameController.UpdateDiamond ();
        }
		if (other.gameObject.tag == "cash") {
			StartCoroutine (Cash(other.gameObject));
		}
		// Entering a mode's zone shows its prompt, and OnTriggerExit hides it again for the same
		// tags.
		if (other.gameObject.tag == "stuntmode") {
            gameController.ShowStuntMode();
        }
		if (other.gameObject.tag == "parkour") {
			gameController.ShowParkourMode ();
		}
		if (other.gameObject.tag == "timemode") {
			gameController.ShowTimeTrialMode ();
		}
		if (other.gameObject.tag == "CheckPoints") {
			gameController.ShowCheckPointsMode ();
		}
		if (other.gameObject.tag == "driftCheckpoint") {
			gameController.ShowDriftMode ();
		}
		if (other.gameObject.tag == "completeCheckpoints") {
			other.gameObject.SetActive (false);
		}
        if (other.gameObject.tag == "checkpoint")
        {
			// Records this checkpoint as GameController's last checkpoint before it is deactivated
			// below.
			GameController.lastCheckpointPosition= other.gameObject.transform;
			PointSound.Play ();
			// Reveals the next checkpoint in order. Once nextPoint reaches TotalChilds, no further
			// child is activated.
			if (nextPoint < GameController.TotalChilds) {
				GameController.SelectedPoint.transform.GetChild (nextPoint).gameObject.SetActive (true);
				nextPoint++;
			}
			StartCoroutine (ShowParticle(other.gameObject));
			StartCoroutine (startFlash ());
			// In parkour the checkpoint's parent is hidden, taking its siblings with it; in the
			// other modes only the checkpoint itself is hidden.
			if (GameController.isparkour) {
				other.gameObject.transform.parent.gameObject.SetActive(false);
			} else {
				other.gameObject.SetActive (false);
			}


            // currentPoint only advances when a count label is assigned, so the completion check
            // below depends on this text being set.
            if (CheckPointCountText!=null)
            {
				GameController.currentPoint++;
				CheckPointCountText.text = GameController.currentPoint + " / " + GameController.Total_checkPoints;
            }

			// The equality fires once, on the checkpoint that makes the count reach the total,
			// e.g. the 5th of 5. Modes are checked in the order parkour, time trial, drift, then
			// plain checkpoints.
			if (GameController.currentPoint == GameController.Total_checkPoints) {
				if (GameController.isparkour) {
					print ("PArkour Mode Complete");
					nextPoint = 1;
					gameController._ParkourModeGameComplete ();
				} else if (GameController.isTimemode) {
					print ("Time Mode complete");
					gameController._TimeTrialGameComplete ();
					nextPoint = 1;
				} else if (GameController.isDrifting) {
					// Drift mode passes only if the accumulated driftAdd has reached
					// TotalDriftToComplete by the last checkpoint; otherwise it fails. Either way
					// nextPoint resets to 1.
					if (GameController.driftAdd >= GameController.TotalDriftToComplete) {
						gameController._DriftGameComplete ();
						nextPoint = 1;
						print ("Drift Mode complete");
					} else {
						print ("Drift Mode Failed ...");
						gameController.FaildtoCompleteDrift();
						nextPoint = 1;
					}
				} else {
					nextPoint = 1;
					gameController._ChechpointGameComplete ();
				}
			}
        }
		if (other.gameObject.tag == "action") {
            StartCoroutine(changecam());
        }
		if (other.gameObject.tag == "complete") {
			print("Complete....");
		}
    }

	void OnTriggerExit(Collider other)
	{
		
		if (other.gameObject.tag == "CheckPoints") {
			gameController.HideCheckPointsMode ();
		}
		if (other.gameObject.tag == "driftCheckpoint") {
			gameController.HideDriftMode ();
		}
		if (other.gameObject.tag == "timemode") {
			gameController.HideTimeTrialMode ();
		}
		if (other.gameObject.tag == "parkour") {
			gameController.HideParkourMode ();
		}
		if (other.gameObject.tag == "stuntmode") {
			gameController.HideStuntMode ();
		}
	}
	/// <summary>
	/// Flashes the image for 0.2 seconds, then hides PointEffect 0.8 seconds later. That is one
	/// second after the checkpoint hit, matching ShowParticle.
	/// </summary>
	IEnumerator startFlash() {
        flashImage.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        flashImage.SetActive(false);
        yield return new WaitForSeconds(0.8f);
        PointEffect.SetActive(false);
    }

    /// <summary>
    /// Calls SetCam, waits 4 seconds, then calls SetTPSCam. The camera is looked up again for each
    /// call.
    /// </summary>
    IEnumerator changecam()
    {
        FindObjectOfType<RCC_Camera>().SetCam();
        yield return new WaitForSeconds(4);
        FindObjectOfType<RCC_Camera>().SetTPSCam();
    }

	/// <summary>
	/// Marks the game as over for GameOverCall and sets GamePlayScript.GameComplete.
	/// </summary>
	void GameOVER()
	{
		over = true;
		GamePlayScript.GameComplete = true;
	}
	void STOP_CAR()
	{
		// Making the body kinematic freezes the selected car in place. GamePlayScript.Respawncar
		// clears it again.
		VehicleManagerScript.SelectedCar.GetComponent<Rigidbody> ().isKinematic = true;
	}

	void GameOverCall(){
		print ("Game OVER Called");
		// The game-over screen appears only while over is set, and clearing it means repeated
		// calls show it once.
		if (over) {
			FindObjectOfType<GamePlayScript> ().ShowGameOver ();
			over = false;
		}
	}
}
