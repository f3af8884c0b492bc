// Stand-in for the CC_BrightnessContrastGamma image effect (a renderer, not rebuilt): holds its
// setting and draws nothing.
using UnityEngine;

public class CC_BrightnessContrastGamma : MonoBehaviour
{
	public float brightness;
}
