/*
 * Pops up a panel once, when nowLevel first reaches TotalLevelCount: it centres the panel and
 * scales it up from zero, and OK scales it back down.
 */
using UnityEngine;

public class ChampionShipinfomenu : MonoBehaviour {
	public tk2dButton okButton;
	// Use this for initialization

	void Start () {
		okButton.ButtonPressedEvent +=OnOK;
		if(Main.GetSingle().nowLevel>=Main.TotalLevelCount&&!ES2.Exists("cp.txt?tag=unlock"))
		{
			// The flag is stored before the panel shows, so later starts never show it again.
			ES2.Save(true,"cp.txt?tag=unlock");
			transform.position = new Vector3(0,0,transform.position.z);
			transform.localScale = new Vector3(0,0,0);
			Holoville.HOTween.HOTween.To(transform,0.5f,new Holoville.HOTween.TweenParms().Prop("localScale",new Vector3(1,1,1)).Ease(Holoville.HOTween.EaseType.EaseOutExpo));
		}
	}
	void OnOK(tk2dButton evt)
	{
		Holoville.HOTween.HOTween.To(transform,0.5f,new Holoville.HOTween.TweenParms().Prop("localScale",new Vector3(0,0,0)).Ease(Holoville.HOTween.EaseType.EaseOutExpo));
	}

	



}
