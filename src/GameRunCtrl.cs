/*
 * Sets up a level run and streams its obstacles. Start registers itself with Main, spawns or
 * reuses the car at the start point, hooks up the UI and the camera, loads this scene's best
 * distance, and enters the ready state. FixedUpdate then activates tagged boxes one at a time as
 * the car nears them, and culls the pieces held in breakBoxlist by count and by distance behind
 * the camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRunCtrl : MonoBehaviour {
	public CameraFollow carCamera;
	
	public static string run = "run";
	public static string gameover = "gameover";
	public static string win = "win";
	public static string ready = "ready";
	public static string howtoplay = "howtoplay";
	
	/// <summary>
	/// A box is activated once its x is less than this many units ahead of the car.
	/// </summary>
	public static int enableDistance = 120;
	
	public static int disenableDistance = 40;
	
	public static int minSplitObjectHeight = -750;
	
	public CarCtrl car;
	
	public Transform start;
	public Transform end;
	
	public float[] distancdMoney;
	
	public float maxdistan;
	
	public int monsterKill;
	
	public int levelScore;
	
	public int carEffectScore;
	
	public List<GameObject> boxlist;
	
	public List<GameObject> breakBoxlist;
	
	/// <summary>
	/// Cap on breakBoxlist; entries beyond it are disposed at random each fixed step.
	/// </summary>
	public int breakBoxLimite = 100;
	
	public string gameState = "run";
	
	public GameRunUI gameRunUi;
	
	/// <summary>
	/// Counts down fixed steps so InitBoxList runs on the second FixedUpdate. It then stays at -1,
	/// so InitBoxList never runs again.
	/// </summary>
	int delayfun = 2;
	
	void Start () {
		Main.GetSingle().gameRunctrl=this;
		if(car){
			car.StupCar(false);
		}else{
			// With no preset car, the prefab is loaded from Resources at Car/<name>/<name>, using
			// the current car data's name.
			car=((GameObject)Instantiate(Resources.Load("Car/"+Main.GetSingle().nowcarData.carName+"/"+Main.GetSingle().nowcarData.carName))).GetComponent<CarCtrl>();
			car.gameObject.transform.position=start.position;
			car.FixData();
			car.StupCar(false);
		}
		
		// The car is placed at the start with zero rotation while kinematic, then made dynamic
		// again and stopped.
		car.rigidbody2D.isKinematic=true;
		car.gameObject.transform.position = start.position;
		car.gameObject.transform.rotation = Quaternion.Euler(0,0,0);
		car.rigidbody2D.isKinematic=false;
		car.SetStop();
		
		gameRunUi.init();

		if(Main.GetSingle().isMusicOn){
			Main.GetSingle().PlayMyMusic("music",1f);
		}
		
		
		carCamera.player = car.gameObject.transform;
		carCamera.xMargin = car.cameraAnchor.x;
		carCamera.yMargin = car.cameraAnchor.y;
		
		// The best distance is keyed by scene name. When no record exists, one is created and the
		// field starts at 0; otherwise the stored value is read.
		if(!ES2.Exists("story.txt?tag="+Application.loadedLevelName+"maxdistance")){
			ES2.Save(0.01f,("story.txt"+"?tag="+Application.loadedLevelName+"maxdistance"));
			this.maxdistan=0;
		}else{
			this.maxdistan = ES2.Load<float>("story.txt"+"?tag="+Application.loadedLevelName+"maxdistance");
		}
		
		SetGameState(GameRunCtrl.ready);
	}
	
	void InitBoxList(){
		boxlist=new List<GameObject>(GameObject.FindGameObjectsWithTag("Box"));
		// Sorted by x, so FixedUpdate only has to test the head of the list. Every box starts
		// inactive.
		boxlist.Sort(SortByPositionX);
		for(int i=0;i<boxlist.Count;i++){
			boxlist[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Orders by world x position.
	/// </summary>
	private static int SortByPositionX(GameObject o1, GameObject o2) 
	{
		return o1.transform.position.x.CompareTo(o2.transform.position.x);
	}
	
	void FixedUpdate () {
		if(delayfun>0){
			delayfun--;
			if(delayfun==0){
				InitBoxList();
				delayfun--;
			}
		}
		
		
		
		if(boxlist.Count>0){
			// At most one box activates per fixed step. Example: a box at x 300 with the car at
			// 190 gives 110 < 120, so the box is activated and removed from the list.
			if(boxlist[0].transform.position.x-car.transform.position.x<enableDistance){
				boxlist[0].SetActive(true);
				boxlist.RemoveAt(0);
				
			}
		}
		
		if(breakBoxlist.Count>0){
			while(breakBoxlist.Count>breakBoxLimite){
				int ranint = UnityEngine.Random.Range(0,breakBoxlist.Count);
				breakBoxlist[ranint].AddComponent<BreakBoxPice>().Dispose();
				breakBoxlist.RemoveAt(ranint);
			}
			
			if(breakBoxlist.Count>0){
				for(int i=0;i<breakBoxlist.Count;i++){
					// Pieces more than disenableDistance behind the camera are destroyed. i is
					// stepped back after RemoveAt so the next entry is not skipped.
					if(carCamera.transform.position.x-breakBoxlist[i].transform.position.x>disenableDistance){
						Destroy(breakBoxlist[i]);
						breakBoxlist.RemoveAt(i);
						i--;
					}
				}
			}
		}
		
	}
	
	public void SetGameState(string state){
		gameState = state;
	}
	
	public void AddScore(int scoreValue){
		levelScore+=scoreValue;
	}
}
