/*
 * A pickup coin: a layer-8 collider adds the minigame's howmach to its money, plays a sound and
 * the eat effect, and shrinks the coin to zero. Reset restores it when MiniGameCtrl reuses it.
 */
using UnityEngine;

public class MiniGameMoney : MonoBehaviour {

	public GameObject money;
	// Use this for initialization
	void Start () {
		// MiniGameCtrl's trigger keeps objects with this name.
		name = "Money";
	}

	public void Reset(){
		money.transform.localScale = new Vector3 (1, 1, 1);
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.layer == 8)
		{
			Main.GetSingle().miniGame.money += Main.GetSingle().miniGame.howmach;
			Main.GetSingle ().PlaySoundEffect ("money",1,1);
			money.transform.localScale = new Vector3(0, 0 ,0);
			Main.GetSingle().miniGame.PlayEatEffect();
		}
	}




}
