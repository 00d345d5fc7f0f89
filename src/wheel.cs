/*
 * Spins this wheel's transform each frame based on the car's speed, turning the opposite way when
 * the car's x velocity is not positive. An airborne driving wheel spins only while car.dir is 1.
 */
using UnityEngine;

public class wheel : MonoBehaviour {
public Transform Target;
	private Transform whl;
	void Start () {
		whl=gameObject.transform;
	}
	
	public float rotationScale = 10f;
	public float radius=0.5f;
	public float maxDis;
	float nowdis;
	public bool drivingWheel=false;
	void Update () {
		if(decteWheel.InGround){

			if(car.rigidbody2D.velocity.x>0){
	
			// The rotation is speed divided by radius, per frame, scaled by timeScale so it stops
			// when paused. For example, speed 5 with radius 0.5 turns 10 degrees per frame.
			whl.Rotate((-car.rigidbody2D.velocity.magnitude/radius)*Vector3.forward*Time.timeScale);
			}
			else whl.Rotate((car.rigidbody2D.velocity.magnitude/radius)*Vector3.forward*Time.timeScale);

				}
		else if(drivingWheel){
						if(car.dir==1){
								if(car.rigidbody2D.velocity.x>0){
										
					whl.Rotate((-car.rigidbody2D.velocity.magnitude/radius)*Vector3.forward*Time.timeScale);
			}
								else
					whl.Rotate((car.rigidbody2D.velocity.magnitude/radius)*Vector3.forward*Time.timeScale);

						}
				}
				else{

			if(car.rigidbody2D.velocity.x>0){
				
			whl.Rotate((-car.rigidbody2D.velocity.magnitude/radius)*Vector3.forward*Time.timeScale);
			}
			else whl.Rotate((car.rigidbody2D.velocity.magnitude/radius)*Vector3.forward*Time.timeScale);
				}
	}
public DecteWheelHitRoad decteWheel;
	public CarCtrl car;
}
