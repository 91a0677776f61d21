using UnityEngine;
using System.Collections.Generic;
using DallaVo;

/// <summary>
/// Swaps parked cars for the Sports or Luxury model when that model is selected in the shop.
/// </summary>
public class ParkedCarUpgrades : MonoBehaviour {
	public List<GameObject> UpgradeListOne;
	public List<GameObject> UpgradeListTwo;
	
	// Use this for initialization
	void Start () {
		foreach(GameObject temp in UpgradeListOne)
		{
			if(ShopItemHandler.Instance.IsVehicleSelected(ShopItemHandler.Vehicles.Sports) == true)
			{
				// Deactivated first so the old car doesn't show or collide in the frame before
				// Destroy takes effect.
				temp.SetActiveRecursively(false);
				// Only the position is copied; the rotation is fixed below, so the original car's
				// facing is ignored.
				GameObject newUpgrade = (GameObject) Instantiate(Resources.Load("Vehicles/Sports")
				                                                 , temp.transform.position, Quaternion.identity);
				
				//Rotate car to face correct direction.
				newUpgrade.transform.Rotate(0,270,0);
				
				
				Destroy(temp);
			}
		}
		
		foreach(GameObject temp in UpgradeListTwo)
		{
			if(ShopItemHandler.Instance.IsVehicleSelected(ShopItemHandler.Vehicles.Luxury) == true)
			{
				
				temp.SetActiveRecursively(false);
				GameObject newUpgrade = (GameObject) Instantiate(Resources.Load("Vehicles/Luxury")
				                                                 , temp.transform.position, Quaternion.identity);
				
				//Rotate car to face correct direction.
				newUpgrade.transform.Rotate(0,270,0);
				
				
				Destroy(temp);
			}
		}
	}
}
