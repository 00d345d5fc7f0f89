/*
 * Plays an intro cutscene and then opens the map scene. Start shakes this object for 4.5 s while
 * moving hole to y 0. When the shake ends, ShakeOver removes the mask. Each sprite in list fades
 * out and flies to the matching entry of points, so points needs at least as many entries as list.
 * After that, magiclight fades in, and 0.5 s after it finishes the map loads.
 */
using UnityEngine;
using Holoville.HOTween;

public class ManMovie : MonoBehaviour
{

	public GameObject hole;
	public Transform mask;
	public tk2dSprite[] list;
	public tk2dSprite magiclight;

	public Transform[] points;

	void Start ()
	{
		iTween.Init (gameObject);
		iTween.ShakePosition (gameObject, iTween.Hash ("x", 0.5f, "y", 0.5f, "islocal", true, "time", 4.5, "onComplete", "ShakeOver"));
		iTween.MoveTo (hole, iTween.Hash ("y", 0, "time", 4.5, "easeType", iTween.EaseType.linear)); 
		Main.GetSingle ().PlaySoundEffect ("shake");
	}
	void ShakeOver ()
	{
		Destroy (mask.gameObject);
		AudioController.Stop ("shake");

		int i = 0;
		for (i=0; i< list.Length; i++) {
			// Starts are spread out by 0.3 s each, so sprite 2 starts at 1.6 s.
			HOTween.To (list [i], 0.5f, new  TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0)).Delay (1f + i * 0.3f));
			HOTween.To (list [i].transform, 0.5f, new  TweenParms ()
				.Prop ("position", points [i].position).Delay (1f + i * 0.3f).Ease(EaseType.EaseOutExpo)
				.OnStart(PlayFlyEffect).Prop ("rotation", Quaternion.Euler (0, 0, Random.Range (0, 1000))));
		}

		// After the loop i equals list.Length, so with 4 sprites the light starts at 1+1.2+1 = 3.2
		// s, after the last flight.
		HOTween.To (magiclight, 1f, new  TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 1f))
		       .Delay (1f + i * 0.3f+1).OnStart(PlayShowMagicEffect).OnComplete(ChangeScene));
	}

	void ChangeScene()
	{
		// The delayed call is found by name, so it must match the ChangeScene2 method.
		Main.GetSingle ().timeManager.AddDelayFunction ("ChangeScene2", gameObject, 0.5f);
	}

	void ChangeScene2()
	{
		SceneChange.ChangeScene("map");
	}
	void PlayShowMagicEffect()
	{
		Main.GetSingle ().PlaySoundEffect ("showmagic", 1, 1);
	}
	void PlayFlyEffect()
	{
		Main.GetSingle ().PlaySoundEffect ("fly", 1, 1);
	}

	// Update is called once per frame
	void Update ()
	{
		magiclight.transform.Rotate(0,0,10*Time.deltaTime);
	}
}
