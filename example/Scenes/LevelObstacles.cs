using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The level's obstacles: zombies, boxes, explosive cans.</summary>
		static void LevelObstacles(Transform level, int n) { }
	}
}
