using UnityEngine;

/// <summary>
/// Physics layer numbers shared by the scripts.
/// </summary>
public class LayerCtrl {

	public const int zombieBodyLayerIndex = 9;
	public const int roadLayerIndex = 10;
	public const int boxLayerIndex = 12;
}
