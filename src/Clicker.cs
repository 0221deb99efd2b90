/*
 * Each frame, casts a ray up to 100 units from the mouse through the main camera and logs the
 * object hit when the left button is released. Instance finds and caches the scene's Clicker on
 * first use.
 */
using UnityEngine;

public class Clicker : MonoBehaviour
{
	private static Clicker instance;
	private Clicker ()
	{
	}
 
	public static Clicker Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType (typeof(Clicker)) as Clicker;
 
			return instance;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;

		//http://docs.unity3d.com/ScriptReference/Physics.Raycast.html
		if (Physics.Raycast (ray, out hit, 100.0f))
		{
			if (Input.GetMouseButtonUp (0))
			{	
				Debug.Log("click hit gameobject: " + hit.transform.gameObject);
			}
		
		}
	}
	
	public delegate void OnClickEvent (GameObject g);
}
