using UnityEngine;
using DallaVo;

namespace DallaVo
{
/// <summary>
/// Device helpers.
/// </summary>
public static class NPUtility
{
	/// <summary>
	/// Tablets have a squarer screen than phones: 4:3 (1.33) or 5:4 counts as a tablet, 3:2 (1.5)
	/// and wider as a phone, whichever way the device is held.
	/// </summary>
	public static bool IsTablet()
	{
		float longSide = Mathf.Max(Screen.width, Screen.height);
		float shortSide = Mathf.Min(Screen.width, Screen.height);
		
		if(shortSide <= 0)
			return false;
		
		return (longSide / shortSide) < 1.4f;
	}
}
}
