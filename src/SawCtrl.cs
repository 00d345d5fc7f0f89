/*
 * Fades a blood overlay on the saw and spins its gears. AddBlood raises the alpha, capped at 1,
 * and each physics step lowers it by 0.1 per second and writes it to the blood materials' _a
 * value.
 */
using UnityEngine;

public class SawCtrl : MonoBehaviour {

	public GameObject[] blood;
	public GameObject[] gear;

	public float bloodalpha;
	public float gearSpeed=10;
	// Use this for initialization
	void Start () {
		bloodalpha=0;
		UpdateBlood();
	}


	private void UpdateBlood(){
		for(int i=0;i<blood.Length;i++){
				blood[i].renderer.sharedMaterials[0].SetFloat("_a",bloodalpha);
			}
	}

	void FixedUpdate () {
		if(bloodalpha>0){
				bloodalpha-=Time.deltaTime*0.1f;
			if(bloodalpha<0){
				bloodalpha=0;
			}
			UpdateBlood();
		}
		

		for(int i=0;i<gear.Length;i++){
			// Gears turn a fixed gearSpeed degrees per step, not scaled by time.
			gear[i].transform.Rotate(Vector3.right*gearSpeed,Space.Self); 
		}
	
	}

	public void AddBlood(float value){

		bloodalpha+=value;
		if(bloodalpha>1){
				bloodalpha=1;
			}
	}
}
