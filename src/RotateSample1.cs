/*
 * On start, swings the object's z rotation by 0.75 back and forth, each eased pass lasting three
 * seconds.
 */
using UnityEngine;

public class RotateSample1 : MonoBehaviour {

    // Use this for initialization
    void Start () {
        iTween.RotateBy(gameObject, iTween.Hash ("z", .75, "time", 3, "easeType", iTween.EaseType.easeInOutQuad,"loopType","pingPong","delay",.4));
    }
}
