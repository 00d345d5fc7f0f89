using UnityEngine;

/// <summary>
/// Game camera rig: keeps its x and y at the player's plus (xMargin, yMargin), z unchanged.
/// GameRunCtrl sets player and the margins from the car's cameraAnchor. It follows in LateUpdate,
/// after the car has moved.
/// </summary>
public class CameraFollow : MonoBehaviour {

	public Transform player;
	public float xMargin;
	public float yMargin;
	public tk2dCamera tkcamera;

	void LateUpdate () {
		if (!player)
			return;
		transform.position = new Vector3 (player.position.x + xMargin, player.position.y + yMargin, transform.position.z);
	}
}
