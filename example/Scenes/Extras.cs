using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The level's visual helpers.</summary>
		static void LevelExtras(Transform level) { }
		/// <summary>The garage's visual helpers.</summary>
		static void GarageExtras(Transform garage) { }
	}
}
