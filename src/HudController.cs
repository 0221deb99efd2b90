/*
 * Holds the HUD texts and health slider and formats the values that game code writes into them.
 * Start blanks the messages and records the slider's original fill color so SetHealth can restore
 * it. restartText also shows the lives count and gameOverText also shows the Killed banner, so
 * whichever setter runs last wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudController : MonoBehaviour, CargoHoldListener
{
    public Text scoreText;
    public Text restartText;
    public Text gameOverText;
    public Text creditsText;
	public Text cargoText;
	public Slider healthSlider;
    public Image healthSliderImage;

	private Color originalSliderColor;

	// Use this for initialization
	void Start () 
	{
	    restartText.text = string.Empty;
        gameOverText.text = string.Empty;
        creditsText.text = "Credits: 0";
		cargoText.text = string.Empty;
        originalSliderColor = healthSliderImage.color;
    }

    /// <summary>
    /// Resets the HUD by running Start again.
    /// </summary>
    void Restart()
    {
        Start();
    }

    public void SetScore(int score)
    {
        scoreText.text = "Score: " + score;
    }

    public void ShowGameOverMessage()
    {
        gameOverText.text = "Game Over!";
    }

    public void SetGameOver(string message)
    {
        gameOverText.text = message;
    }

    public void ShowRestartMessage()
    {
        restartText.text = "Press 'R' to Restart";
    }

    public void SetRestart(string message)
    {
        restartText.text = message;
    }

    public void ShowKilled()
    {
        gameOverText.text = "Killed";
    }
    public void HideKilled()
    {
        gameOverText.text = string.Empty;
    }

    public void SetLivesRemaining(int lives)
    {
        restartText.text = "Lives: " + lives;
    }

    public void SetHealth(float health)
    {
		healthSlider.value = health;
        // Thresholds: 15 or below is red, above 15 up to 40 is yellow, above 40 is the original
        // color; e.g. 30 shows yellow.
        if (health <= 15)
		{
		    healthSliderImage.color = Color.red;
		}
		else if (health <= 40)
		{
			healthSliderImage.color = Color.yellow;
        }
        else
        {
			healthSliderImage.color = originalSliderColor;
        }
	}

    public void SetCredits(int credits)
    {
        creditsText.text = "Credits: " + credits.ToString();
    }

    public void SetCargo(int used, int capacity)
    {
		cargoText.text = used.ToString() + " / " + capacity.ToString();
	}
}
