/*
 * On start, swings the object's x rotation back and forth, each eased pass lasting three seconds.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour {

    // Use this for initialization
    void Start () {
        iTween.RotateBy(gameObject, iTween.Hash ("x", 1, "time", 3, "easeType", iTween.EaseType.easeInOutQuad,"loopType","pingPong","delay",.4));
    }
}
