/*
 * Applies the effect of whatever trigger the player touches, chosen by tag. Obstacles cost time
 * and crash; coins, sacks and clocks add to the player and are removed.
 */
using UnityEngine;

public class PlayerHitScanner : MonoBehaviour 
{
	public Player player;
	
	void OnTriggerEnter(Collider collider) 
	{
		if(collider.gameObject.tag == "Enemy")
		{
			// The tagged collider is a child, so the Enemy or PowerUp script is looked up on its
			// parent.
			collider.transform.parent.GetComponent<Enemy>().CallDestroy();
			player.ApplyDamage();
		}
		else if (collider.gameObject.tag == "Coin")
		{
			player.AddCoin();
			
			collider.transform.parent.GetComponent<PowerUp>().CallDestroy();
		}
		else if (collider.gameObject.tag == "Sack")
		{
			player.AddSack();			
			
			collider.transform.parent.GetComponent<PowerUp>().CallDestroy();
		}
		else if (collider.gameObject.tag == "Clock")
		{
			player.AddClock();
			
			collider.transform.parent.GetComponent<PowerUp>().CallDestroy();
		}	
	}
}
