using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The paints a vehicle may be given; VehicleController picks one at random. The prefab may set
/// its own list; these are the plain defaults.
/// </summary>
public class VehicleColours : MonoBehaviour
{
	public List<Color> colours = new List<Color>
	{
		new Color(1f, 1f, 1f, 1f),			// white
		new Color(0.1f, 0.1f, 0.1f, 1f),	// black
		new Color(0.75f, 0.75f, 0.78f, 1f),	// silver
		new Color(0.8f, 0.1f, 0.1f, 1f),	// red
		new Color(0.1f, 0.2f, 0.7f, 1f),	// blue
		new Color(0.1f, 0.45f, 0.2f, 1f),	// green
	};
}
