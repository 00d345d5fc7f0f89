// The level map ("map") and the cut-scenes only started by name.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Each level gets one LineData under the MapCtrl, Main.TotalLevelCount in all; its fields
		/// are filled from the children made for it.
		/// </summary>
		static void Map()
		{
			Kit.MainCamera();
			MapCtrl map = Kit.Obj("MapCtrl").AddComponent<MapCtrl>();
			map.menuButton = Kit.Button("menuButton", map.transform, -6, 4);
			for (int i = 0; i < Main.TotalLevelCount; i++)
			{
				// The two numbers after the parent run 3 apart from -12 and alternate 0 and 2 by
				// i's parity: index 5 gets 3 and 2.
				LineData line = Kit.Obj("line" + (i + 1), map.transform, i * 3 - 12, (i % 2) * 2).AddComponent<LineData>();
				// level keeps the zero-based index, while names and the "Level n" label count from
				// 1.
				line.level = i;
				line.button = Kit.Button("level" + (i + 1), line.transform);
				line.star = Kit.Many<tk2dSprite>("star", line.transform, 3);
				line.scoreText = Kit.Text("score" + (i + 1), line.transform);
				line.levelName = Kit.Text("name" + (i + 1), line.transform, "Level " + (i + 1));
				// Lines are added in index order, so level i comes right after level i - 1 in
				// map.levels.
				map.levels.Add(line);
			}
			Kit.Fill(map);
		}

		static void Movie()
		{
			Kit.MainCamera();
			Kit.Obj("Movie").AddComponent<MovieCtrl>();
		}

		static void MapMovie()
		{
			Kit.MainCamera();
			ManMovie movie = Kit.Obj("MapMovie").AddComponent<ManMovie>();
			movie.hole = Kit.Obj("hole", movie.transform, 0, -6);
			movie.mask = Kit.Obj("mask", movie.transform).transform;
			movie.list = Kit.Many<tk2dSprite>("sprite", movie.transform, 3);
			// One point per sprite; with three sprites, the first numbers come out as -4, 0 and 4.
			movie.points = new Transform[movie.list.Length];
			for (int i = 0; i < movie.points.Length; i++) movie.points[i] = Kit.Obj("point" + (i + 1), movie.transform, i * 4 - 4, 3).transform;
			movie.magiclight = Kit.Obj("magiclight", movie.transform, 0, 1).AddComponent<tk2dSprite>();
			// Alpha 0: the light starts fully transparent.
			movie.magiclight.color = new Color(1, 1, 1, 0);
		}

		static void MissionComplete()
		{
			Kit.MainCamera();
			MissionCompleteCtrl ctrl = Kit.Obj("MissionComplete").AddComponent<MissionCompleteCtrl>();
			ctrl.okbutton = Kit.Button("okButton", ctrl.transform, 0, -3);
		}

		static void End()
		{
			Kit.MainCamera();
			Kit.Obj("EndMovie").AddComponent<EndMovie>();
		}
	}
}
