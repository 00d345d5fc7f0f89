using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void Level(int n) { Kit.MainCamera(); }
	}
}
