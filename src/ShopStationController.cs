/*
 * Shop station component whose only behaviour is logging when it is destroyed.
 */
using UnityEngine;

public class ShopStationController : MonoBehaviour
{
	public ShopStationController()
	{
	}

    void OnDestroy()
    {
		Debug.Log("ShopStationController Script was destroyed");
	}
}
