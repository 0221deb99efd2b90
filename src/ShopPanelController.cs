using UnityEngine;

/// <summary>
/// Empty behaviour with no Start or Update logic.
/// </summary>
public class ShopPanelController : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
