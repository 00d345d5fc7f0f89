/*
 * Acts as the finish trigger. While the run state is run or gameover, any collider entering it
 * fires the boost and accelerate UI calls and sets the win state. Story mode then shows the win
 * menu at once, and championship mode shows the race-complete menu 3 seconds later.
 */
using UnityEngine;

public class TargetBuilding : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other)
	{
		if(Main.GetSingle().gameRunctrl.gameState==GameRunCtrl.run || Main.GetSingle().gameRunctrl.gameState==GameRunCtrl.gameover)
		{
	            Main.GetSingle().gameRunctrl.gameRunUi.BoostUp();
	            Main.GetSingle().gameRunctrl.gameRunUi.AccelerateUp();
			if(Main.GetSingle().mode == Main.STORY)
			{
				Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.win);
				Main.GetSingle().gameRunctrl.gameRunUi.winmenu.StartShow();
			}
			if(Main.GetSingle().mode == Main.CHAMPIONSHIP)
			{
				Main.GetSingle().gameRunctrl.SetGameState(GameRunCtrl.win);
				Main.GetSingle().timeManager.AddDelayFunction("StartShow", Main.GetSingle().gameRunctrl.gameRunUi.racecompletemenu.gameObject, 3.0f);
			}
		}
		// Runs on every trigger entry, whatever the game state.
		Main.GetSingle().gameRunctrl.car.rigidbody2D.drag = 1.5f;
	}
}
