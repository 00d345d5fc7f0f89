/*
 * A doll target in the minigame. When a layer-8 collider hits it, it adds howmach to the money and
 * plays two sounds. It hides its shadow and spawns a Doll under the same parent, sets it up and
 * breaks it, then destroys itself.
 */
using UnityEngine;

public class MiniGameZombie : MonoBehaviour
{
	public GameObject doll;
	public Animator ani;

	public tk2dSprite shadow;

	public float crashOverTime=1;
	public float breakSpeed=20;
	public Vector2 startSpeed=new Vector2(0,0);

	// Use this for initialization
	void Start ()
	{
		ani.Play ("stand");
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.gameObject.layer == 8) {

			Main.GetSingle ().miniGame.money += Main.GetSingle ().miniGame.howmach;
			Main.GetSingle ().PlaySoundEffect ("zombiedead");
			Main.GetSingle ().PlaySoundEffect ("splat");

			shadow.renderer.enabled=false;
			// The Animator is removed before the Doll replaces this object.
			Destroy(ani);
			Doll spawnedDoll=((GameObject)Instantiate(doll,gameObject.transform.position,gameObject.transform.rotation)).GetComponent<Doll>();
			spawnedDoll.gameObject.transform.parent=transform.parent;
			// The doll is thrown at car speed plus 20: at speed 30 it flies at 50 on x.
			spawnedDoll.SetDoll(crashOverTime,breakSpeed,new Vector2(Main.GetSingle().miniGame.carSpeed+20,0));
			spawnedDoll.BreakBody();
			Destroy (gameObject);
			return;
		}
	}
}
