/*
 * A "need more cash" popup, created from a resource only in story mode. Start centres it on the
 * main camera at z -5 and scales it up from zero. Yes closes it and opens the shop; No only closes
 * it.
 */
using UnityEngine;
using Holoville.HOTween;

public class NeedMoreCash : MonoBehaviour
{
	public tk2dButton yes;
	public tk2dButton no;
	
	public static void Show ()
	{
		if(Main.GetSingle().mode==Main.STORY)
			Instantiate (Resources.Load ("needcash"));
	}
	
	void Start ()
	{		
		Vector3 position = Camera.main.gameObject.transform.position;
		position.z = -5;
		
		transform.localScale = new Vector3 (0, 0, 0);
		HOTween.To (transform, 0.5f, new TweenParms ().Prop ("localScale", new Vector3 (1f, 1f, 1f)).Ease (EaseType.EaseOutExpo));
		transform.position = position;
		yes.ButtonPressedEvent += OnYes;
		no.ButtonPressedEvent += OnNo;
	}

	void OnYes (tk2dButton evt)
	{
		Destroy (gameObject);
		
		// Needs Main.carselect set, as it is while car selection is open.
		Main.GetSingle ().carselect.OnShop (null);
	}
	
	void OnNo (tk2dButton evt)
	{		
		Destroy (gameObject);
	}

}
