/*
 * Escape toggles the pause canvas and flips Time.timeScale between 0 and 1; any nonzero scale
 * becomes 0, and the next toggle sets it to 1.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{
	Canvas canvas;
	
	void Start()
	{
		canvas = GetComponent<Canvas>();
		canvas.enabled = false;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Pause();
		}
	}

	public void Pause()
	{
		canvas.enabled = !canvas.enabled;

		// pause the game
		Time.timeScale = Time.timeScale == 0 ? 1 : 0;
	}

	public void Quit()
	{
		Application.Quit();
	}
}
