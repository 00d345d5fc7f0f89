// Replacement for the MeshExploder plug-in: the explosion is only a visual effect, so this
// records that it happened and draws nothing.
using UnityEngine;

public class MeshExploder : MonoBehaviour
{
	public bool exploded;
	public int explodeCount;

	public void Explode() { exploded = true; explodeCount++; }
}
