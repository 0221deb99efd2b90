/*
 * Shows a floating health bar and hit-damage number for a world object. Start builds a UI holder
 * from a prefab under the shared health UI parent, and Update pins it to the object's screen
 * position each frame. InitHealth sets the slider range and retries until Start has found the
 * slider. Damage numbers clear after 1.5 seconds unless a newer hit has replaced them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HealthDisplayBar : MonoBehaviour {

    public GameObject holderPrefab;
    public Vector3 offset = new Vector3(0, 0, 0);

    private Slider slider;
    private GameObject holder;
	private Text damageText;

	// Use this for initialization
	void Start() 
	{
	    holder = Instantiate(holderPrefab);
        // The prefab's scale and rotation are read before reparenting and applied again as local
        // values afterwards, with local Z set to 0.
        Vector3 holderScale = holder.transform.localScale;
        Quaternion holderRotation = holder.transform.rotation;
		ObjectUtils.SetParentForHealthUi(holder);
	    holder.transform.localPosition = new Vector3(holder.transform.position.x, holder.transform.position.y, 0);
        holder.transform.localScale = holderScale;
        holder.transform.localRotation = holderRotation;
	    slider = holder.GetComponentInChildren<Slider>();
        damageText = holder.GetComponentInChildren<Text>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if (holder)
	    {
	        RectTransform rectTransform = holder.GetComponent<RectTransform>();
	        // The world point plus offset becomes a screen point whose x and y set the anchored
	        // position; the depth value is dropped.
	        Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position + offset);
	        rectTransform.anchoredPosition = new Vector2(screenSpace.x, screenSpace.y);
        }
	}

    public void InitHealth(float startHealth)
    {
        // Start may not have run yet, so this retries every 0.1s until the slider exists.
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

    public void UpdateHealthBarAndHitDamage(float health, float damage, bool randomCritDamage)
    {
        UpdateHealthBar(health);
        DisplayHitDamage(damage, randomCritDamage);
    }

    public void DisplayHitDamage(float damage, bool randomCritDamage)
    {
        StartCoroutine(DisplayHitDamage(damage, randomCritDamage, 1.5f));
    }

    IEnumerator DisplayHitDamage(float damage, bool randomCritDamage, float seconds)
    {
        // F2 gives two decimals, e.g. 12.5 shows as 12.50.
        string damageStr = damage.ToString("F2");
        if (randomCritDamage)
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
        // Clears only its own text: if a hit at 0s shows 12.50 and one at 1s shows 8.00, the first
        // coroutine leaves 8.00 for the second one to clear.
        if (damageText.text == damageStr)
        {
            damageText.text = string.Empty;
        }
    }

	void OnDestroy()
	{
		// holder sits under the UI parent and not under this object, so it has to be destroyed
		// explicitly.
		if (holder)
		{
			Destroy(holder);
		}
	}
}
