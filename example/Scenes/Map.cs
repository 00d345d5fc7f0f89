using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void Map() { Kit.MainCamera(); }
		static void Movie() { Kit.MainCamera(); }
		static void MapMovie() { Kit.MainCamera(); }
		static void MissionComplete() { Kit.MainCamera(); }
		static void End() { Kit.MainCamera(); }
	}
}
