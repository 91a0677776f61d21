/*
 * Maps each vehicle and each level to a price, either full or discounted, returned as a positive
 * integer. ShopItemHandler calls these methods twice for each item while building its list: once
 * for the full price and once for the discounted one.
 */
using UnityEngine;

/// <summary>
/// Both methods are static, so no instance or scene object is needed to call them.
/// </summary>
public class ShopPrices : MonoBehaviour {
    public static int GetVehiclePrice(ShopItemHandler.Vehicles type, bool discount)
    {
        // The discount divides by 100 before multiplying. For example, ThreeWheeler gives -1500 /
        // 100 = -15, then * 75 = -1125, which is returned as 1125. Every listed price is a
        // multiple of 100, so the division loses nothing.
        int value = 0;

        // Prices are stored negative and returned as the positive amount to pay; types not listed,
        // such as Bike and Truck, fall through to 0.
        switch (type)
        {//beginner item must end in multiple of $1,500.
            case ShopItemHandler.Vehicles.ThreeWheeler:
                value = -1500;
                if (discount == true)
                    value = (value / 100) * 75;
                break;
            case ShopItemHandler.Vehicles.Micro:
                value = -5000;
                if (discount == true)
                    value = (value / 100) * 75;
                break;
            case ShopItemHandler.Vehicles.Taxi:
                value = -7500;
                if (discount == true)
                    value = (value / 100) * 75;
                break;
            case ShopItemHandler.Vehicles.Police:
                value = -10000;
                if (discount == true)
                    value = (value / 100) * 75;
                break;
            case ShopItemHandler.Vehicles.HippieVan:
                value = -15000;
                if (discount == true)
                    value = (value / 100) * 75;
                break;
            // From WhiteVan on, the discount keeps 50 percent; IceCreamVan and CementMixer, listed
            // out of price order below, also use 50.
            case ShopItemHandler.Vehicles.WhiteVan:
                value = -20000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
            case ShopItemHandler.Vehicles.Ambulance:
                value = -25000;
				if (discount == true)
					value = (value / 100) * 50;
                break;
            case ShopItemHandler.Vehicles.Luxury:
                value = -30000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
            case ShopItemHandler.Vehicles.Sports:
                value = -40000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
            case ShopItemHandler.Vehicles.SuperLuxury:
                value = -50000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
            case ShopItemHandler.Vehicles.Limo:
                value = -60000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
            case ShopItemHandler.Vehicles.Tractor:
                value = -70000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
            case ShopItemHandler.Vehicles.FireEngine:
                value = -80000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
            case ShopItemHandler.Vehicles.FuelTanker:
                value = -90000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
            case ShopItemHandler.Vehicles.Transporter:
                value = -100000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
            case ShopItemHandler.Vehicles.Tank:
                value = -130000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
            case ShopItemHandler.Vehicles.Digger:
                value = -160000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
            // The two dearest vehicles keep only 25 percent when discounted: 450000 drops to
            // 112500.
            case ShopItemHandler.Vehicles.FireworksTruck:
                value = -450000;
                if (discount == true)
                    value = (value / 100) * 25;
                break;
            case ShopItemHandler.Vehicles.JetCar:
                value = -750000;
                if (discount == true)
                    value = (value / 100) * 25;
                break;
            case ShopItemHandler.Vehicles.IceCreamVan:
                value = -17000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
            case ShopItemHandler.Vehicles.CementMixer:
                value = -65000;
                if (discount == true)
                    value = (value / 100) * 50;
                break;
        }

        // Negating turns the stored negative value into the positive amount to pay. Bus, Bike,
        // Truck and MAX return 0, and AffordableItems never counts items priced 0.
        return -value;
    }

    public static int GetLevelPrice(ShopItemHandler.Levels type, bool discount)
    {
        // RandomLevel is not listed and stays 0, like Traditional, so both are free.
        int value = 0;

        switch (type)
        {
            case ShopItemHandler.Levels.Traditional:
                value = 0;
                break;
            case ShopItemHandler.Levels.Classic:
				value = -150000;
                break;
            case ShopItemHandler.Levels.Historic:
				value = -165000;
                break;
            case ShopItemHandler.Levels.Tourist:
				value = -180000;
                break;
        }

        // Halving applies to every level. Historic gives -165000 / 2 = -82500, returned as 82500;
        // free levels stay 0.
        if (discount == true)
            value /= 2;

        return -value;
    }
}
