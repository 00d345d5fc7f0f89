// Every scene the scripts load by name, and the ones only started by name, built as a loaded
// Unity scene would hand them over.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene("gamestart", Title);
			Engine.RegisterScene("map", Map);
			Engine.RegisterScene("carselect", Garage);
			for (int i = 1; i <= Main.TotalLevelCount; i++)
			{
				int level = i;
				Engine.RegisterScene("level" + i, () => Level(level));
			}
			Engine.RegisterScene("movie", Movie);
			Engine.RegisterScene("mapmovie", MapMovie);
			Engine.RegisterScene("missioncomplete", MissionComplete);
			Engine.RegisterScene("end", End);
			Engine.RegisterScene("minigame", MiniGame);
		}
	}
}
