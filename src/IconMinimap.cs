/*
 * Keeps a minimap icon over this object. Start creates and reparents the icon and binds its canvas
 * to the camera named MinimapCamera. Update copies the position each frame, and OnDestroy removes
 * the icon.
 */
using UnityEngine;
using System;

public class IconMinimap : MonoBehaviour
{
	public GameObject spritePrefab;

	private Camera minimapCamera;

  private GameObject icon;
  private Transform iconTransform;

  // Use this for initialization
  void Start()
  {
    icon = Instantiate(spritePrefab);
    // GetComponentInChildren checks the object itself first, so this is the icon root's own
    // transform.
    iconTransform = icon.GetComponentInChildren<Transform>();
    ObjectUtils.SetParentForMinimap(icon);

	Camera[] cameras = Camera.allCameras;
	minimapCamera = Array.Find(cameras, (Camera cam) => cam.name == "MinimapCamera");
	if (!minimapCamera)
	{
	  Debug.Break();
      throw new UnityException("must have a MinimapCamera");
	}

	Canvas canvas = icon.GetComponentInParent<Canvas>();
    canvas.worldCamera = minimapCamera;
  }

  // Update is called once per frame
  void Update()
  {
    if (icon)
    {
      iconTransform.position = transform.position;
    }
  }

  void OnDestroy()
  {
    if (icon)
    {
      Destroy(icon);
    }
  }
}
