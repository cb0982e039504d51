/*
 * On start, rotates the object about z endlessly, each eased six-second pass restarting from the
 * start.
 */
using UnityEngine;

public class Rotate2 : MonoBehaviour {

    // Use this for initialization
    void Start () {
        iTween.RotateBy(gameObject, iTween.Hash ("z", 1, "time", 6, "easeType", iTween.EaseType.easeInOutQuad, "loopType", iTween.LoopType.loop));
    }
}
