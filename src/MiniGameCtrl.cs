/*
 * Runs a bonus minigame in which the car drives right by itself and tilt steers it up and down
 * through coins and dolls. Start spawns the chosen car if none is assigned and puts this object's
 * parent under the car so it follows it. It shows the how-to-play panel on the first run, a flag
 * kept in ES2. Each Update ramps speed to the maximum, holds it for carMaxSpeedkeepTime, then
 * slows to zero, spawning pickups ahead until speed drops below 20. At zero it shows the bonus
 * panel. MiniGameMoney and MiniGameZombie add howmach to money, and OnOK pays money out and saves.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class MiniGameCtrl : MonoBehaviour
{
	public tk2dButton okButton;
	public tk2dButton learnokButton;
	
	public Transform howtoplay;
	public Transform bonus;
	public EasyFontTextMesh bonustxt;

	public ParticleSystem eatPar;

	public GameObject Car;
	public GameObject board;

	private int dir;
	private GameObject[] wheels;
	private Vector3 carPosition;

	public int money;
	public int howmach;

	public GameObject pre;
	public GameObject firstpre;
	public GameObject lastpre;	
		
	public List<float> shadowscale=new List<float>();
	public float carSpeed = 10f;
	public float carYSpeed = 10f;
	public float carYMaxSpeed = 20f;
	public float carASpeed = 10f;
	public float carMaxSpeed = 50f;
	public float carMaxSpeedkeepTime = 10;
	public List<GameObject> bg = new List<GameObject>();
	public List<GameObject> moneyList = new List<GameObject>();
	public List<GameObject> dollList = new List<GameObject>();
	
	private bool istartGame;
	
	public float addDis = 1f;
	public float addYDis = 1f;
	private float oldDis = 1f;
	public float addoffet = 10.0f;
	public float pan = 18;
	private bool canAdd = true;
	
	public AudioSource motoSound;
	// Use this for initialization
	void Start ()
	{
		Main.GetSingle ().miniGame = this;
		if (Car == null) {
			Car = (GameObject)Instantiate (Resources.Load ("Car/" + Main.GetSingle ().nowcarData.carName + "/" + Main.GetSingle ().nowcarData.carName));
			Car.gameObject.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
			Car.gameObject.transform.position=transform.parent.position;
			Car.GetComponent<CarCtrl> ().FixData ();
			Car.GetComponent<CarCtrl> ().StupCar (true);
		}

		// shadowscale is indexed by car id and needs an entry for every id.
		transform.parent.gameObject.GetComponent<tk2dSprite> ().scale = new Vector3 (shadowscale [Main.GetSingle ().nowcarData.id], 0.4381557f, 1f);
		
		wheels = Car.GetComponent<CarCtrl> ().wheels;
		carPosition = Car.transform.position;
		eatPar.renderer.sortingLayerName = "Effect";
		
		// The parent keeps its z but is centred on the car, so transform.position tracks the car
		// and measures distance travelled.
		transform.parent.parent = Car.transform;
		transform.parent.localPosition = new Vector3 (0, 0, transform.parent.localPosition.z);
		
		// Kinematic, so physics does not move the car; Update sets its position directly.
		Car.rigidbody2D.isKinematic = true;
		oldDis = transform.position.x;	
		
		Main.GetSingle ().PlayMyMusic ("gbmusic", 1);
		
		if (Main.GetSingle ().isSoundOn) {
			motoSound.Play ();
			motoSound.pitch = 0;
		}
		// Both panels sit at y 25 until tweened to the origin.
		howtoplay.position = new Vector3 (0, 25f, 0);
		bonus.position=new Vector3(0,25f,0);
		learnokButton.ButtonPressedEvent += OnLearnOK;
		okButton.ButtonPressedEvent += OnOK;
		
		// A missing tag means a first run: it is saved at once, and play waits for OnLearnOK.
		if (!ES2.Exists ("story.txt?tag=minigamefirst")) {
			ES2.Save (true, "story.txt?tag=minigamefirst");
			istartGame = false;
			HOTween.To (howtoplay, 0.5f, new  TweenParms ().Prop ("position", new Vector3 (0, 0, 0)).Delay (0.5f));
		} else {
			istartGame = true;
		}
	}

	void OnOK (tk2dButton evt)
	{
		// AddMoney saves money; Save then writes the rest.
		Main.GetSingle().AddMoney(money);
		Main.GetSingle ().Save ();
		
		SceneChange.ChangeScene("carselect");
	}

	void OnLearnOK (tk2dButton evt)
	{
		howtoplay.position = new Vector3 (0, 25f, 0);
		istartGame = true;
	}
	
	public void PlayEatEffect ()
	{
		eatPar.Stop ();
		eatPar.Play ();
	}
	
	void MapWheel ()
	{		
		for (int i=0; i<wheels.Length; i++) {
			wheels [i].transform.Rotate (0, 0, -carSpeed * Time.deltaTime * 20);
		}
	}

	void MotoSoundCtrl ()
	{		
		// At full speed (50) the pitch is 1.2.
		motoSound.pitch = carSpeed / carMaxSpeed * 1.2f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (istartGame == false) {
			return;	
		}
		MotoSoundCtrl ();
		MapWheel ();
		// Tilt within ±0.1 counts as level.
		if (Input.acceleration.x > 0.1f) {
			dir = 1;
		} else if (Input.acceleration.x < -0.1f) {
			dir = -1;
		} else {
			dir = 0;
		}
		
		if (canAdd == true) {
			// Spawns one item per addDis units travelled, and each time it removes the oldest doll
			// once it is 50 units behind.
			if (transform.position.x - oldDis >= addDis) {
				if (dollList.Count > 0) {
					if (dollList [0].transform.position.x < transform.position.x - 50) {
						Destroy (dollList [0]);
						dollList.RemoveAt (0);
					}
				}
				
				oldDis = transform.position.x;
				// A 10% chance per spawn reverses the vertical drift.
				if (Random.Range (0, 100) < 10) {
					addYDis = -addYDis;	
				}
				
				// pan bounces between 8 and 42 in addYDis steps; it can pass a bound by one step
				// before being pulled back.
				if (pan > 42) {
					addYDis = -Mathf.Abs (addYDis);
					pan = 42;
				}
				if (pan < 8) {
					addYDis = Mathf.Abs (addYDis);	
					pan = 8;
				}
				pan = pan + addYDis;
				// 15% of spawns are dolls; the rest are coins.
				if (Random.Range (0, 100) < 15) {
					dollList.Add ((GameObject)Instantiate (firstpre, new Vector3 (transform.position.x + addoffet, pan, -5), Quaternion.Euler (0, 0, 0)));
				} else {
					// Past 20 coins the oldest is moved ahead and Reset restores its scale, so at
					// most 21 coins exist.
					if (moneyList.Count > 20) {
						moneyList [0].transform.position = new Vector3 (transform.position.x + addoffet, pan, -5);
						moneyList [0].GetComponent<MiniGameMoney> ().Reset ();
						GameObject tmp = moneyList [0];
						moneyList.RemoveAt (0);
						moneyList.Add (tmp);
					} else {
						moneyList.Add ((GameObject)Instantiate (pre, new Vector3 (transform.position.x + addoffet, pan, -5), Quaternion.Euler (0, 0, 0)));
					}
				}
			}
		}
		
		carSpeed += carASpeed * Time.deltaTime;
		
		// Vertical speed scales with forward speed: at half of carMaxSpeed it is half of
		// carYMaxSpeed.
		carYSpeed = carYMaxSpeed * (Mathf.Abs (carSpeed) / carMaxSpeed);
		
		// The keep time counts down only while at top speed; the flipped acceleration then keeps
		// speed below the maximum, so the flip happens once.
		if (carSpeed >= carMaxSpeed) {
			carSpeed = carMaxSpeed;
			carMaxSpeedkeepTime -= Time.deltaTime;
			
			if (carMaxSpeedkeepTime <= 0) {
				carASpeed = -carASpeed;
			}
		}
		// The clamp makes speed reach exactly 0, which the end check needs.
		if (carASpeed < 0 && carSpeed <= 0) {
			carSpeed = 0;
		}
		
		// Spawning stops for good once the car slows below 20.
		if (carSpeed < 20 && carASpeed < 0) {
			canAdd = false;
			board.transform.position = new Vector3 (board.transform.position.x, carPosition.y, board.transform.position.z);
		}
		
		carPosition.x += carSpeed * Time.deltaTime;
		if (dir == 1) {
			carPosition.y += carYSpeed * Time.deltaTime;
		}
		if (dir == -1) {
			carPosition.y -= carYSpeed * Time.deltaTime;
		}
		
		// Same band, 8 to 42, as the spawn height.
		if (carPosition.y > 42) {
			carPosition.y = 42;
		}
		
		if (carPosition.y < 8) {
			carPosition.y = 8;
		}
		
		Car.transform.position = carPosition;
		// The leading tile jumps 90 units ahead and moves to the end of the list, a seamless loop
		// only if the tiles span 90 units together.
		if (transform.position.x - bg [0].transform.position.x > 30) {
			bg [0].transform.Translate (90, 0, 0);
			bg.Add (bg [0]);
			bg.RemoveAt (0);
		}
		
		if (carSpeed == 0) {
			bonustxt.Text="Bonus:$"+Main.ReturnMoneytxt(money);
			HOTween.To (bonus, 0.5f, new TweenParms ().Prop ("position", new Vector3 (0, 0, 0)).Delay (0.5f));
			// Clearing the flag stops Update, so the bonus tween starts once.
			istartGame = false;
		}
	}
	void OnTriggerEnter2D (Collider2D other)
	{
		// Coins set their own name to "Money" and survive; any other collider is destroyed.
		if (other.name == "Money") {

		} else {
			Destroy (other.gameObject);
		}
	}
}
