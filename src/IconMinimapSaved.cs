/*
 * Reparents a canvas prefab, gives its Canvas the MinimapCamera, and moves the canvas's own
 * transform to this object each frame.
 */
using UnityEngine;
using System;

public class IconMinimapSaved : MonoBehaviour
{
	public GameObject canvasPrefab;

	public Camera minimapCamera;
    private GameObject canvas;

    // Use this for initialization
    void Start()
    {
        canvas = Instantiate(canvasPrefab);
        ObjectUtils.SetParentForMinimap(canvas);

      	Camera[] cameras = Camera.allCameras;
				// Array.Find returns null when no camera matches, and the canvas is then given a
				// null world camera.
				minimapCamera = Array.Find(cameras, (Camera cam) => cam.name == "MinimapCamera");
        
		Debug.Log("got minimap cam");
          
        Canvas c = canvas.GetComponent<Canvas>();
        c.worldCamera = minimapCamera;
    }


    // Update is called once per frame
    void Update()
    {
        if (canvas)
        {
            Transform icon = canvas.GetComponentInChildren<Transform>();
            icon.position = transform.position;
        }
    }
}
