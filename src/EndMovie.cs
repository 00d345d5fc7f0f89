/*
 * Plays the ending: the object shakes for 5 seconds with a sound that is stopped at 5 seconds, two
 * more sounds are queued, and the gamestart scene loads after 8 seconds.
 */
using UnityEngine;

public class EndMovie : MonoBehaviour
{

		// Use this for initialization
		void Start ()
		{
				iTween.ShakePosition (gameObject, new Vector3 (0.5f, 0.5f, 0), 5);
				Main.GetSingle().PlaySoundEffect ("shake");

				Main.GetSingle ().timeManager.AddDelayFunction ("Over", gameObject, 5f);


				Main.GetSingle ().PlaySoundEffect ("showmonstor", 1, 1, 8);
				Main.GetSingle ().PlaySoundEffect ("end", 1, 1, 9);
				Main.GetSingle ().timeManager.AddDelayFunction ("End", gameObject, 8f);
		}

		void Over ()
		{
				AudioController.Stop ("shake");
		}

		void End ()
		{
				Application.LoadLevel ("gamestart");
		}
}
