/*
 * Gives a display wheel a fixed mass and a stiff, damped suspension at start. Each frame it then
 * places the visual at the ground hit raised by the wheel radius, or hangs it suspensionDistance
 * below the collider when nothing is hit.
 */
using UnityEngine;

public class CarSelectSpriteWheel : MonoBehaviour
{

    public WheelCollider wheel;

    float targetYOffSet = 0f;

    private float spring = 22000;

    private float SuspensionDamper = 300;

    private float wheelMass = 1;

    void Start()
    {
        this.wheel.mass = wheelMass;

        JointSpring suspensionSpring = wheel.suspensionSpring;
        suspensionSpring.spring = spring;
        suspensionSpring.damper = SuspensionDamper;
        suspensionSpring.targetPosition = targetYOffSet;
        wheel.suspensionSpring = suspensionSpring;
    }

    void Update()
    {
        WheelHit hit;
        if (this.wheel.GetGroundHit(out hit))
        {
            this.transform.position = hit.point + wheel.radius * Vector3.up;
        }
        else
        {
            this.transform.position = this.wheel.transform.position - Vector3.up * wheel.suspensionDistance;
        }
    }
}
