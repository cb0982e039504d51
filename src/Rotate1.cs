/*
 * On start, swings the object's z rotation back and forth, each eased pass lasting six seconds.
 */
using UnityEngine;

public class Rotate1 : MonoBehaviour {

    // Use this for initialization
    void Start () {
        iTween.RotateBy(gameObject, iTween.Hash ("z", 1, "time", 6, "easeType", iTween.EaseType.easeInOutQuad,"loopType","pingPong","delay",.4));
    }
}
