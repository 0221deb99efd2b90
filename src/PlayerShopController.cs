/*
 * Runs a shop station. A trigger shows a GUI activator while the player is inside, and
 * ActivateMenu opens the panel and pauses time. Each purchase finds the player by tag, checks
 * credits, deducts the price and applies the goods, with the result shown in statusText. LeaveShop
 * resumes time and closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerShopController : MonoBehaviour
{
    public GameObject guiActivator;
    public GameObject menuPanel;
    public string[] weaponNames;
    public Text statusText;

    private List<WeaponDescriptor> weaponsForSale;

	// Use this for initialization
	void Start () {
        // weaponsForSale[0] is the CannonMarkez2 that BuyGun sells.
        weaponsForSale = new List<WeaponDescriptor>() {Weapons.GetWeaponDescriptor( WeaponId.CannonMarkez2 )};
    }

    void OnTriggerEnter (Collider other)
    {
        if (other.tag == Tags.Player)
        {
            guiActivator.SetActive( true );
        }
    }

    void OnTriggerExit (Collider other)
    {
        if (other.tag == Tags.Player)
        {
            guiActivator.SetActive( false );
        }
    }

    public void ActivateMenu ()
    {
        menuPanel.SetActive(true);

        // A time scale of 0 stops physics and FixedUpdate, so the ship holds still while shopping.
        // LeaveShop sets it back to 1.
        Time.timeScale = 0;
    }

    BuyerInteractionDelegate GetBuyer ()
    {
        // Returns null when no object is tagged Player, and each purchase then does nothing.
        GameObject player = GameObject.FindWithTag( Tags.Player );
        BuyerInteractionDelegate buyer = null;
 
        if (player != null)
        {
            buyer = player.GetComponent<PlayerController>();
        }

        return buyer;
    }

    public void BuyGun()
    {
        Debug.Log("station got BuyGun");
        var buyer = GetBuyer();
        if (buyer != null)
        {
            // Example: 60 credits buy the gun and leave 5. The new weapon is created on the
            // buyer's object.
            int price = 55;
            bool hasSufficientCredits = CheckCanPay( price, buyer );
            if (hasSufficientCredits)
            {
                buyer.RemoveCredits( 55 );
                buyer.TransferGoodsToBuyer( WeaponFactory.GetWeapon( weaponsForSale[ 0 ], buyer.GetBuyerGameObject() ) as Component);
                statusText.text = "You just added another cannon" ;
            }
        }
    }

    public void UpgradeWeapon()
    {
        var buyer = GetBuyer();
        if (buyer != null)
        {
            Debug.Log("upgraded weapon");
            int price = 75;
            bool hasSufficientCredits = CheckCanPay( price, buyer );
            if (hasSufficientCredits)
            {
                buyer.RemoveCredits( price );
                // Sets the primary weapon to Level4 for 75 credits.
                buyer.UpgradeWeapon( UpgradeLevel.Level4 );
                statusText.text = "You just upgraded your primary weapon";
            }
        }
    }

    public void FixHull (int points)
    {
        var buyer = GetBuyer();
        if (buyer != null)
        {
            // One credit per hull point, so 25 points cost 25 credits.
            int price = points;
            bool hasSufficientCredits = CheckCanPay( price, buyer );
            if (hasSufficientCredits)
            {
                buyer.RemoveCredits( price );
                buyer.FixHull( price );
                statusText.text = "You just fixed your hull by " + points + " points";
            }
        }
    }

    public void LeaveShop()
    {
        Time.timeScale = 1;
        menuPanel.SetActive(false);
        statusText.text = string.Empty;
    }

    private bool CheckCanPay ( int serviceAmount, BuyerInteractionDelegate buyer )
    {
        int buyerCredits = buyer.Credits;
        Debug.Log("cred: " + buyerCredits + " sam: " + serviceAmount);
        // Equal credits are enough. Only a shortfall fails, and it also sets the status message.
        if ( buyerCredits < serviceAmount )
        {
            statusText.text = "You don't have enough credits boy!" ;
            return false;
        }

        return true;
    }
}
