using UnityEngine;

namespace Example
{
	public static partial class Prefabs
	{
		static void RegisterCars() { }
	}
}
