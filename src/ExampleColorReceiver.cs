/*
 * Shows the last color received through OnColorChange as a hex label, drawn each GUI pass to the
 * right of the screen's center.
 */
using UnityEngine;

public class ExampleColorReceiver : MonoBehaviour {

    Color color;

    void OnColorChange(HSBColor color)
    {
        this.color = color.ToColor();
    }

    void OnGUI()
    {
        Rect rect = Camera.main.pixelRect;
        Rect newRect = new Rect(rect.center.x + rect.height/6 + 50, rect.center.y, 100, 100);
        GUI.Label(newRect, "#" + ToHex(color.r) + ToHex(color.g) + ToHex(color.b));
    }

    string ToHex(float n)
    {
        // Scales 0–1 to 0–255 and pads to two hex digits, so 0.05 gives 12, then "C", then "0C".
        return ((int)(n*255)).ToString("X").PadLeft(2, '0');
    }
}
