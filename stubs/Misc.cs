using UnityEngine;

// Stand-in for the push-notification plug-in's sample controller: leaving the game only prints.
public static class GameControllerExample
{
	public static void ExitGame() => Debug.Log("[notifications: exit game]");
}

// Stand-in for the colour picker's colour: hue, saturation, brightness and alpha, each 0..1.
public struct HSBColor
{
	public float h, s, b, a;
	public HSBColor(float h, float s, float b, float a = 1) { this.h = h; this.s = s; this.b = b; this.a = a; }

	public Color ToColor()
	{
		float sector = (h % 1 + 1) % 1 * 6, f = sector - (int)sector;
		float p = b * (1 - s), q = b * (1 - s * f), t = b * (1 - s * (1 - f));
		switch ((int)sector)
		{
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}
}

namespace UnityStandardAssets.ImageEffects
{
	// Stand-in for the colour-correction image effect; nothing is rendered here.
	public class ColorCorrectionCurves : MonoBehaviour { }
}
