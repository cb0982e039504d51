using UnityEngine;

public class Indicator : MonoBehaviour {
    public GameObject arrow;
    private Camera mainCamera;
    private Vector3 frontVectorCamera, backVectorCamera;

    // Use this for initialization
    void Start () {
        mainCamera = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {

        // Points one unit in front of and behind the camera. Comparing the target's distance to
        // each tells whether it lies in front of or behind the view.
        frontVectorCamera = new Vector3(mainCamera.transform.position.x + mainCamera.transform.forward.x, mainCamera.transform.position.y + mainCamera.transform.forward.y, mainCamera.transform.position.z + mainCamera.transform.forward.z);
        backVectorCamera = new Vector3(mainCamera.transform.position.x - mainCamera.transform.forward.x, mainCamera.transform.position.y - mainCamera.transform.forward.y, mainCamera.transform.position.z - mainCamera.transform.forward.z);
        IndicateObject();
    }

    private void IndicateObject()
    {
        float distanceFrontCameraToObject = Vector3.Distance(frontVectorCamera, gameObject.transform.position);
        float distanceBackCameraToObject = Vector3.Distance(backVectorCamera, gameObject.transform.position);
        
        bool isBehind;

        // An equal distance (target exactly sideways) counts as behind.
        if (distanceFrontCameraToObject >= distanceBackCameraToObject)
        {
            isBehind = true;
        }
        else
        {
            isBehind = false;
        }

        Vector2 screenPosition = Camera.main.WorldToScreenPoint(this.gameObject.transform.position);

        // The screen's centre, and its right and top edges less the 120-pixel margin. The side is
        // flipped when behind, because a point behind the camera projects to the opposite side.
        float centreX = Screen.width / 2f, centreY = Screen.height / 2f;
        float rightEdge = Screen.width - 120f, topEdge = Screen.height - 120f;
        float edgeScreenPositionX = 
            screenPosition.x <= centreX && !isBehind 
            || screenPosition.x > centreX && isBehind 
            ? 120 
            : rightEdge;
        float edgeScreenPositionY =
            screenPosition.y <= centreY && !isBehind
            || screenPosition.y > centreY && isBehind
            ? 120
            : topEdge;

        // Intersects the line from centre to target with the chosen horizontal edge. E.g. on a
        // 2560x1440 screen, target (1920,1080) in front: (1320-720)*640/360+1280 ≈ 2347, on the
        // top edge. At the centre's height this becomes infinite and fails the range check, so the
        // vertical edge is used.
        float edgeScreenPositionYByX = ((edgeScreenPositionY - centreY) * (screenPosition.x - centreX) / (screenPosition.y - centreY)) + centreX;
        float edgeScreenPositionXByY = ((screenPosition.y - centreY) / (screenPosition.x - centreX) * (edgeScreenPositionX - centreX)) + centreY;

        arrow.transform.position = edgeScreenPositionYByX <= rightEdge && edgeScreenPositionYByX >= 120f 
            ? new Vector2(edgeScreenPositionYByX, edgeScreenPositionY) 
            : new Vector2(edgeScreenPositionX, edgeScreenPositionXByY);

        // Relies on the position reading back exactly as the edge values just assigned. The top
        // edge falls through to the last branch.
        if (arrow.transform.position.x == 120f) {
            arrow.transform.eulerAngles = new Vector3(0, 0, RemapValueRange(arrow.transform.position.y, 120f, topEdge, 135, 45));
        }
        else if (arrow.transform.position.x == rightEdge) {
            arrow.transform.eulerAngles = new Vector3(0, 0, RemapValueRange(arrow.transform.position.y, 120f, topEdge, -135, -45));
        }
        else if (arrow.transform.position.y == 120f) {
            arrow.transform.eulerAngles = new Vector3(0, 0, RemapValueRange(arrow.transform.position.x, 120f, rightEdge, 135, 225));
        }
        else {
            arrow.transform.eulerAngles = new Vector3(0, 0, RemapValueRange(arrow.transform.position.x, 120f, rightEdge, 45, -45));
        }

        // The arrow hides only when the target is in front and inside the margin.
        if (screenPosition.x > 120f 
                && screenPosition.x < rightEdge 
                && screenPosition.y > 120f 
                && screenPosition.y < topEdge
                && !isBehind)
        {
            if (arrow.activeSelf) {
                arrow.SetActive(false);
            }
        } 
        else {
            if (!arrow.activeSelf) {
                arrow.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Linear and unclamped. E.g. 720 in 120..1320 mapped to 135..45 gives 90.
    /// </summary>
    private float RemapValueRange(float value, float rangeFromMin, float rangeFromMax, float rangeToMin, float rangeToMax)
    {
        return rangeToMin + (value - rangeFromMin) * (rangeToMax - rangeToMin) / (rangeFromMax - rangeFromMin);
    }
}
