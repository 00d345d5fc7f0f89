/*
 * Detaches from its parent at start while keeping its offset, then follows target each frame. It
 * widens the shadow projector's aspect ratio to rotationLimitLength.x + |cos z| ×
 * rotationLimitLength.y, which is x + y when the target is level and x when it is turned 90°.
 */
using UnityEngine;

public class CarMoveShadowControl : MonoBehaviour
{
    public GameObject target;

    public Vector3 targetLocalPosition;

    public Vector2 rotationLimitLength;

    public Projector shadowProjector;


    void Start()
    {
        targetLocalPosition = transform.localPosition;
        transform.parent = null;
    }

    void Update()
    {
        transform.position = target.transform.position + targetLocalPosition;
        shadowProjector.aspectRatio = rotationLimitLength.x +
            Mathf.Abs(Mathf.Cos(target.transform.eulerAngles.z * Mathf.Deg2Rad) * rotationLimitLength.y);
    }



}
