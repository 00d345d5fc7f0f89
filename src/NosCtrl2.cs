/*
 * Flames follow the parent CarCtrl's boost state. They are flattened to x scale 0 when off. While
 * boosting, their x scale loops back and forth between 1 and 0.5 every 0.08 s. aniRuning reacts
 * only to changes in the boost state.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class NosCtrl2 : MonoBehaviour
{
	public Transform[] anitaget;
	private CarCtrl car;
	private bool aniRuning;
	
	void Start ()
	{
		car = transform.parent.gameObject.GetComponent<CarCtrl> ();
		for (int i=0; i<anitaget.Length; i++) {
			anitaget [i].localScale = new Vector3 (0, 1, 1);
		}
	}
	
	void FixedUpdate ()
	{		
		if (!aniRuning) {
			if (car.boostOpen && car.boostTime > 0) {
				for (int i=0; i<anitaget.Length; i++) {
					anitaget [i].localScale = new Vector3 (1, 1, 1);
					// Loops(-1) repeats without end until HOTween.Kill below.
					HOTween.To (anitaget [i], 0.08f, new TweenParms ().Prop ("localScale",
						new PlugVector3X (0.5f)).Loops (-1, LoopType.YoyoInverse));
				}
				aniRuning = true;
			}
		} else {
			if (!car.boostOpen || car.boostTime <= 0) {
				for (int i=0; i<anitaget.Length; i++) {
					// The endless tween must be killed before resetting the scale, or it would
					// keep overwriting it.
					HOTween.Kill (anitaget [i]);
					anitaget [i].localScale = new Vector3 (0, 1, 1);
				}
				aniRuning = false;
			}
		}
	}
}
