/*
 * Turns the car turntable by mouse drag and moves the camera between a normal pose and a close-up
 * pose. A drag runs from BeginMoveAction to EndMoveAction, and during it Update rotates this
 * object about its up axis by each frame's horizontal mouse movement in UICamera world units. Zoom
 * switches between ZoomIn and ZoomOut, which tween the camera child to a marker object's pose.
 * ZoomIn also remembers the dragged rotation so that ZoomOut can restore it.
 */
using UnityEngine;

public class CarSelectCameraControl : MonoBehaviour
{
    public Camera UICamera;

    public bool inMoveAction = false;

    public Vector3 preMousePosition;

    public Vector3 currentMousePosition;

    public float beginMousePositionX;

    public float autoRotateSpeed = 10;

    public float moveActionRotateSpeed = 10;

    public GameObject lightBeam;

    public tk2dUIItem cameraControlItem;

    public bool closedCamera = false;

    public GameObject closedStateObject;

    public GameObject normalStateObject;

    public GameObject cameraGameObject;

    public GameObject initCameraRotation;

    public GameObject oldCameraRotation;

    public float moveTime = .5f;

    
    public AudioSource metalRotation;
    /// <summary>
    /// The smallest per-frame x movement, in world units, that starts the metalRotation sound.
    /// </summary>
    public float minSoundInterval = .5f;

    void Start()
    {

    }

    void Update()
    {
        // Re-shows the light beam whenever the control item is not pressed, regardless of whether
        // EndMoveAction ran.
        if (cameraControlItem.IsPressed == false)
        {
            if (lightBeam.activeInHierarchy == false)
            {
                lightBeam.SetActive(true);
            }
        }
        if (inMoveAction == true)
        {
            currentMousePosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
            
            // The sound is only started, never stopped here, so it plays to its end even after the
            // movement slows.
            if (Mathf.Abs(currentMousePosition.x - preMousePosition.x) > minSoundInterval)
            {
                if (metalRotation.isPlaying == false)
                {
                    metalRotation.Play();
                }
            }
            else
            {

            }
            // Example: moveActionRotateSpeed 10 and an x movement of 0.2 rotate the object 2
            // degrees in that frame.
            transform.Rotate(Vector3.up * moveActionRotateSpeed * (currentMousePosition.x - preMousePosition.x));
            // Storing the new position makes each frame rotate only by its own movement.
            preMousePosition = currentMousePosition;
        }
        else
        {

        }
    }

    public void BeginMoveAction()
    {
        lightBeam.SetActive(false);
        // Seeding the previous position here keeps the first dragged frame from jumping by the
        // distance from an older pointer position.
        preMousePosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
        beginMousePositionX = preMousePosition.x;
        inMoveAction = true;
    }

    public void EndMoveAction()
    {
        lightBeam.SetActive(true);
        currentMousePosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
        // The net drag direction sets the sign of autoRotateSpeed. A drag that ends at its
        // starting x leaves the sign unchanged.
        if (currentMousePosition.x > beginMousePositionX)
        {
            autoRotateSpeed = Mathf.Abs(autoRotateSpeed);
        }
        else if (currentMousePosition.x < beginMousePositionX)
        {
            autoRotateSpeed = -Mathf.Abs(autoRotateSpeed);
        }
        inMoveAction = false;
    }

    public void Zoom()
    {
        if (closedCamera == true)
        {
            ZoomOut();
        }
        else
        {
            ZoomIn();
        }
    }

    public void ZoomOut()
    {
        closedCamera = false;
        // The kill stops a half-finished zoom, so toggling in the middle of a move starts cleanly
        // from the current pose.
        Holoville.HOTween.HOTween.Kill(cameraGameObject.transform);
        Holoville.HOTween.HOTween.To(cameraGameObject.transform, moveTime,
                new Holoville.HOTween.TweenParms()
                .Prop("localPosition", normalStateObject.transform.localPosition)
                .Prop("localRotation", normalStateObject.transform.localRotation)
                .Ease(Holoville.HOTween.EaseType.Linear)
                );
        Holoville.HOTween.HOTween.Kill(gameObject.transform);
        Holoville.HOTween.HOTween.To(gameObject.transform, moveTime,
                new Holoville.HOTween.TweenParms()
                .Prop("localRotation", oldCameraRotation.transform.localRotation)
                .Ease(Holoville.HOTween.EaseType.Linear)
                );
    }

    public void ZoomIn()
    {
        // Saved before the tween replaces it, so ZoomOut can return to the rotation the user
        // dragged to.
        oldCameraRotation.transform.localRotation = gameObject.transform.localRotation;
        closedCamera = true;
        Holoville.HOTween.HOTween.Kill(cameraGameObject.transform);
        Holoville.HOTween.HOTween.To(cameraGameObject.transform, moveTime,
                new Holoville.HOTween.TweenParms()
                .Prop("localPosition", closedStateObject.transform.localPosition)
                .Prop("localRotation", closedStateObject.transform.localRotation)
                .Ease(Holoville.HOTween.EaseType.Linear)
                );
        Holoville.HOTween.HOTween.Kill(gameObject.transform);
        Holoville.HOTween.HOTween.To(gameObject.transform, moveTime,
                new Holoville.HOTween.TweenParms()
                .Prop("localRotation", initCameraRotation.transform.localRotation)
                .Ease(Holoville.HOTween.EaseType.Linear)
                );
    }


}
