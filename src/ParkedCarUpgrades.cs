/*
 * At start, swaps parked cars for models chosen in the shop. If Sports is selected, every car in
 * UpgradeListOne is replaced by the Sports prefab at its position. If Luxury is selected, the same
 * happens for UpgradeListTwo.
 */
using UnityEngine;
using System.Collections.Generic;
using DallaVo;

public class ParkedCarUpgrades : MonoBehaviour {
	public List<GameObject> UpgradeListOne;
	public List<GameObject> UpgradeListTwo;
	
	// Use this for initialization
	void Start () {
		foreach(GameObject parkedCar in UpgradeListOne)
		{
			// The selection check does not depend on the car, so either every car in the list is
			// replaced or none is.
			if(ShopItemHandler.Instance.IsVehicleSelected(ShopItemHandler.Vehicles.Sports) == true)
			{
				parkedCar.SetActiveRecursively(false);
				// The new car spawns with identity rotation and is then turned 270 degrees about
				// Y, so the parked car's own rotation is not carried over.
				GameObject newUpgrade = (GameObject) Instantiate(Resources.Load("Vehicles/Sports")
				                                                 , parkedCar.transform.position, Quaternion.identity);
				
				//Rotate car to face correct direction.
				newUpgrade.transform.Rotate(0,270,0);
				
				
				// Destroy takes effect at the end of the frame, and the car was deactivated just
				// before, so it is already hidden while the replacement appears.
				Destroy(parkedCar);
			}
		}
		
		foreach(GameObject parkedCar in UpgradeListTwo)
		{
			if(ShopItemHandler.Instance.IsVehicleSelected(ShopItemHandler.Vehicles.Luxury) == true)
			{
				
				parkedCar.SetActiveRecursively(false);
				GameObject newUpgrade = (GameObject) Instantiate(Resources.Load("Vehicles/Luxury")
				                                                 , parkedCar.transform.position, Quaternion.identity);
				
				//Rotate car to face correct direction.
				newUpgrade.transform.Rotate(0,270,0);
				
				
				Destroy(parkedCar);
			}
		}
	}
}
