/*
 * Gives a floating health bar like HealthDisplayBar but is built from a canvas prefab, with no
 * scale, rotation or position reset after reparenting; the crit argument is a float compared
 * against 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HealthDisplayBarOldDelete : MonoBehaviour {
	
	public GameObject canvasPrefab;
    public Vector3 offset = new Vector3(0, 0, 0);

    private Slider slider;
    private GameObject canvas;
	private Text damageText;

	// Use this for initialization
	void Start() 
	{
	    canvas = Instantiate(canvasPrefab);
		ObjectUtils.SetParentForHealthUi(canvas);
	    slider = canvas.GetComponentInChildren<Slider>();
        damageText = canvas.GetComponentInChildren<Text>();
    }
	
	// Update is called once per frame
	void Update () 
	{
	    if (canvas)
	    {
	        RectTransform rectTransform = canvas.GetComponent<RectTransform>();
	        // Projects the object's world position plus offset to screen space each frame to keep
	        // the canvas over it.
	        Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position + offset);
	        rectTransform.anchoredPosition = new Vector2(screenSpace.x, screenSpace.y);
        }
	}

    public void InitHealth(float startHealth)
    {
        // Retries every 0.1s until Start has found the slider.
        if (!slider)
        {
            StartCoroutine(InitHealthLater(startHealth));
        }
        else
        {
            slider.maxValue = startHealth;
            slider.value = startHealth;
        }
	}

    IEnumerator InitHealthLater(float startHealth)
    {
        yield return new WaitForSeconds(0.1f);
        InitHealth(startHealth);
    }

    public void UpdateHealthBar(float health)
    {
        slider.value = health;
    }

    public void UpdateHealthBarAndHitDamage(float health, float damage, float randomCritDamage)
    {
        UpdateHealthBar(health);
        DisplayHitDamage(damage, randomCritDamage);
    }

    public void DisplayHitDamage(float damage, float randomCritDamage)
    {
        StartCoroutine(DisplayHitDamage(damage, randomCritDamage, 1.5f));
    }

    IEnumerator DisplayHitDamage(float damage, float randomCritDamage, float seconds)
    {
        string damageStr = damage.ToString("F2");
        // Values above 1 count as a crit, e.g. 1.5 gives yellow 120-point text while 1.0 gives
        // white 72-point text.
        if (randomCritDamage > 1)
        {
            damageText.fontSize = 120;
            damageText.color = Color.yellow;
        }
        else
        {
            damageText.color = Color.white;
            damageText.fontSize = 72;
        }
        damageText.text = damageStr;
        yield return new WaitForSeconds(seconds);
        // Skips clearing if a later hit has replaced the text in the meantime.
        if (damageText.text == damageStr)
        {
            damageText.text = string.Empty;
        }
    }

	void OnDestroy()
	{
		Debug.Log("HealthDisplayBar Script was destroyed");
		// The canvas is parented elsewhere, so it is removed together with this component.
		if (canvas)
		{
			Destroy(canvas);
		}
	}
}
