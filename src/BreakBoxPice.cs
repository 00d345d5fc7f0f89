using UnityEngine;

/// <summary>
/// Added to a broken-box piece that GameRunCtrl drops when there are more than breakBoxLimite;
/// Dispose removes the piece.
/// </summary>
public class BreakBoxPice : MonoBehaviour {

	public void Dispose () {
		Destroy (gameObject);
	}
}
