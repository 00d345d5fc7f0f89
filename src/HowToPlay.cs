/*
 * Shows the tutorial panel the first time gameplay runs. Update finds no ES2 flag, saves it, sets
 * the howtoplay state and slides the panel down from y 25. OK sets the ready state and slides the
 * panel away. That tween runs independent of time scale, so it still moves while the game is
 * paused.
 */
using UnityEngine;
using Holoville.HOTween;

//guide your play

public class HowToPlay : MonoBehaviour
{
	public tk2dButton okbutton;
	// Use this for initialization
	void Start ()
	{
		okbutton.ButtonPressedEvent+=OnOk;
	}
	public void Show()
	{
		this.transform.localPosition=new Vector3(0,25,0);
		HOTween.To(this.transform,0.5f,new TweenParms().Prop("localPosition",new Vector3(0,0,0)).Ease(EaseType.EaseOutBack).Delay(0.5f));
	}
	void OnOk (tk2dButton evt)
	{
		Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.ready);
		HOTween.To(this.transform,0.5f,new TweenParms().Prop("localPosition",new Vector3(0,25,0)).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}
	
	void Update ()
	{
		if(!ES2.Exists("story.txt?tag=leanplay"))
		{
			// The flag is saved before Show, so the check fails from the next frame on and the
			// panel appears only once.
			ES2.Save(true,"story.txt?tag=leanplay");	
			Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.howtoplay);
			Show();
		}
	}    
}
