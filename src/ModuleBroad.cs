/*
 * A module panel that slides up from below over a background fade. Show works only when the
 * selected car is unlocked. Hide plays a sound and eases the panel out, and HideOver then parks it
 * at y -1000.
 */
using UnityEngine;
using Holoville.HOTween;

public class ModuleBroad : MonoBehaviour
{
	public CarModule[] list;
	public tk2dSlicedSprite blackBg;
	public Transform board;
	public tk2dButton okButton;

	// Use this for initialization
	void Start ()
	{
		// Uses ButtonDownEvent, so it reacts on press rather than release.
		okButton.ButtonDownEvent += OnOk;
	}

	void OnOk (tk2dButton evt)
	{

		Hide ();
	}

	public void Hide ()
	{
		// Running tweens are stopped first so the new ones don't fight them.
		HOTween.Kill (blackBg);
		HOTween.Kill (board);
		
		Main.GetSingle ().PlaySoundEffect ("hide");

		HOTween.To (blackBg, 0.6f, new TweenParms ().Prop ("color", new Color (0.0f, 0.0f, 0.0f, 0.0f)));
		HOTween.To (transform, 0.6f, new TweenParms ().Prop ("localPosition", 
                    new Vector3 (0, -25f, -1f)).Ease (EaseType.EaseInBack).OnComplete (HideOver));
	}
	
	public void Show ()
	{
		if(!Main.GetSingle().carselect.nowCar.isUnlock)
			return;
		Main.GetSingle ().PlaySoundEffect ("show");
		// Starts at y -25, where Hide leaves it, so the slide-in begins off the panel's rest
		// position.
		transform.localPosition = new Vector3 (0, -25f, -1f);
		blackBg.color = new Color (0, 0, 0, 0);
		HOTween.To (blackBg, 0.6f, new TweenParms ().Prop ("color", new Color (0.0f, 0.0f, 0.0f, 0.0f)));
		HOTween.To (transform, 0.6f, new TweenParms ().Prop ("localPosition", 
			new Vector3 (0, 0, 0)).Ease (EaseType.EaseOutBack));
	
	}
	public void HideOver ()
	{
		transform.localPosition = new Vector3 (0, -1000f, -1f);
	}

}
