/*
 * Shows the mothership's hull, engine, fuel and scanner levels on four sliders. Every setter
 * recolours its slider from how full it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class MothershipStatusHud : MonoBehaviour {

	public Slider healthSlider;
	public Slider enginesSlider;
	public Slider fuelSlider;
	public Slider scannersSlider;
	public Image healthSliderImage;
	Color originalSliderColor = new Color(0.294f, 0.67f, 0.329f);

	void Start()
	{
		Debug.Log("start mother hud");
	}

	public void SetHealth(float health) {
		healthSlider.value = health;
		SetSliderColor(healthSlider);
	}

	public void SetMaxHealth(float maxHealth) {
		// Only the health slider gets its max set; the other three keep whatever max they already
		// have.
		healthSlider.maxValue = maxHealth;
	}

	public void SetEngines(float engines) {
		enginesSlider.value = engines;
		SetSliderColor(enginesSlider);
	}

	public void SetFuel(float fuel) {
		fuelSlider.value = fuel;
		SetSliderColor(fuelSlider);
	}

	public void SetScanners(float scanners) {
		scannersSlider.value = scanners;
		SetSliderColor(scannersSlider);
	}

	/// <summary>
	/// Silly, but what the heck. changes slider colour to red when the parent slider is getting low
	/// </summary>
	public void SetSliderColor(Slider slider) {
		// The second Image found in the slider's hierarchy is the one recoloured, so the slider
		// must contain at least two.
		Image image = slider.GetComponentsInChildren<Image>()[1];
		// For example, with max 1000 and value 200 this gives 20, which is red; 400 gives yellow;
		// anything above 50 goes back to green.
		float percentage = (100f / slider.maxValue) * slider.value;
		if (percentage <= 25) {
			image.color = Color.red;
		} else if (percentage <= 50) {
			image.color = Color.yellow;
		} else {
			image.color = originalSliderColor;
		}
	}
}
