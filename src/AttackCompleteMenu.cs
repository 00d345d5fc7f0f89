using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Story end-of-attempt panel, shown 3 s after a run ends too slow or out of fuel. It pauses the
/// game, slides in on unscaled time, records the best distance and pays for distance and kills.
/// </summary>
public class AttackCompleteMenu : MonoBehaviour {

	public tk2dButton retryButton;
	public tk2dButton garageButton;

	public EasyFontTextMesh distanceText;
	public EasyFontTextMesh monstersKillText;
	public EasyFontTextMesh totalCashText;

	public bool hasBeginShow;

	void Start () {
		// Parked offscreen at x=80 until Show slides it in.
		transform.localPosition = new Vector3 (80, 40, transform.localPosition.z);
		retryButton.ButtonPressedEvent += OnRetry;
		garageButton.ButtonPressedEvent += OnGarage;
	}

	public void Show () {
		// Runs once, so a second trigger cannot pay twice.
		if (hasBeginShow)
			return;
		hasBeginShow = true;

		GameRunCtrl ctrl = Main.GetSingle ().gameRunctrl;
		ctrl.gameRunUi.ShowBlackBackdrop ();

		// Must use TimeScaleIndependentUpdate because timeScale is now 0.
		Time.timeScale = 0;
		transform.localPosition = new Vector3 (0, 40, transform.localPosition.z);
		HOTween.To (transform, 0.5f, new TweenParms ()
			.Prop ("localPosition", new Vector3 (0, 0, transform.localPosition.z))
			.Ease (EaseType.Linear)
			.UpdateType (UpdateType.TimeScaleIndependentUpdate));

		// Same best-distance record as WinMenu.StartShow, per scene name.
		float distan = Mathf.Clamp01 (ctrl.gameRunUi.distan);
		if (distan > ctrl.maxdistan) {
			ES2.Save (distan, "story.txt?tag=" + Application.loadedLevelName + "maxdistance");
		}

		// Same pay as WinMenu.Show: distance fraction times the level's rate plus 20 per kill.
		int cash = (int)(distan * ctrl.distancdMoney [Main.GetSingle ().nowLevel] + ctrl.monsterKill * 20);
		Main.GetSingle ().AddMoney (cash);

		float levelLength = ctrl.end.position.x - ctrl.start.position.x;
		distanceText.Text = Main.ReturnMoneytxt ((int)(distan * levelLength)) + " m";
		monstersKillText.Text = Main.ReturnMoneytxt (ctrl.monsterKill);
		totalCashText.Text = Main.ReturnMoneytxt (cash);
	}

	/// <summary>
	/// Both buttons restore timeScale, which Show had set to 0, before loading a scene.
	/// </summary>
	void OnRetry (tk2dButton evt) {
		Time.timeScale = 1;
		SceneChange.ChangeScene (Application.loadedLevelName);
	}

	void OnGarage (tk2dButton evt) {
		Time.timeScale = 1;
		SceneChange.ChangeScene ("carselect");
	}
}
