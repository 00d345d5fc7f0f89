/*
 * Runs the car selection screen. Awake registers with the Main singleton, loads car data for the
 * current mode and shows only the chosen car; buttons then page through cars, open the shop, or
 * save and leave for the map or a level. STORY mode works over all cars and Main's carid.
 * CHAMPIONSHIP mode uses one car fixed by championlevel and keeps that level's money with ES2.
 * Update redraws the money and button visibility every frame, Zoom slides the upgrade boards and
 * shop button while the camera zooms, and a self-rescheduling tween plays a metal hit sound at
 * random intervals.
 */
using System;
using UnityEngine;

public class CarSelectCtrl : MonoBehaviour
{
    public tk2dButton rightButton;

    public tk2dButton leftButton;

    public tk2dButton mapButton;

    public tk2dButton goButton;

    public tk2dButton shopButton;

    public Transform mainView;

    public float startYOffset;

    public CarSelectSprite[] cars;

    public CarLock carlockControl;

    public UpLevelSpriteCtrl[] upList;

    /// <summary>
    /// Index into cars of the car on show. nowCar is kept equal to cars[nowIndex].cardata.
    /// </summary>
    public int nowIndex;

    public EasyFontTextMesh moneyText;

    public CarData nowCar;

    /// <summary>
    /// Indexed by Main's championlevel, giving the car for that level.
    /// </summary>
    public int[] championcaridlist;

    /// <summary>
    /// Starting money for each championship level, used only when no saved amount exists.
    /// </summary>
    public int[] championmoneylise;

    /// <summary>
    /// True while zoomed in. In STORY mode, Update then hides all four navigation buttons.
    /// </summary>
    public bool inHideBoards = false;

    public CarSelectCameraControl cameraControl;

    /// <summary>
    /// Car data must be loaded here before FreshList runs at the end, because the lock panel and
    /// upgrade boards read nowCar.
    /// </summary>
    void Awake()
    {

        Main.GetSingle().carselect = this;

        Main.GetSingle().PlayMyMusic("music", 2f);

        if (Main.GetSingle().mode == Main.STORY)
        {

            shopButton.ButtonPressedEvent += OnShop;

            for (int i = 0; i < cars.Length; i++)
            {
                cars[i].cardata.LoadData();
                cars[i].Init();
            }
            nowIndex = Main.GetSingle().carid;
            nowCar = cars[nowIndex].cardata;
        }
        if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
        {
            // Zero scale hides the arrows. Update only rescales arrows in STORY mode, so they stay
            // hidden here.
            leftButton.gameObject.transform.localScale = new Vector3(0, 0, 0);
            rightButton.gameObject.transform.localScale = new Vector3(0, 0, 0);
            nowIndex = championcaridlist[Main.GetSingle().championlevel];
            cars[nowIndex].cardata.CpLoadData();
            cars[nowIndex].Init();
            // The key depends on the level, so each championship level keeps its own money.
            // Example: level 2 uses "cp.txt?tag=2money".
            if (ES2.Exists("cp.txt?tag=" + Main.GetSingle().championlevel + "money") == false)
            {
                Main.GetSingle().money = championmoneylise[Main.GetSingle().championlevel];
                ES2.Save(Main.GetSingle().money, "cp.txt?tag=" + Main.GetSingle().championlevel + "money");
            }
            else
            {
                Main.GetSingle().money = ES2.Load<int>("cp.txt?tag=" + Main.GetSingle().championlevel + "money");
            }
            nowCar = cars[nowIndex].cardata;

        }
        // Keeps any car data Main already holds and only fills it in when it is empty.
        if (Main.GetSingle().nowcarData == null)
        {
            Main.GetSingle().nowcarData = nowCar;
        }

        // Every car starts inactive at startYOffset height, and then only the selected one is
        // activated.
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i].gameObject.SetActive(false);
            cars[i].gameObject.transform.localPosition = Vector3.up * startYOffset;
        }
        cars[nowIndex].gameObject.SetActive(true);

        FreshList();

    }

    void Start()
    {
        // The arrows react as soon as the button goes down, while map and go wait for a full
        // press.
        rightButton.ButtonDownEvent += OnRight;
        leftButton.ButtonDownEvent += OnLeft;
        mapButton.ButtonPressedEvent += OnMap;
        goButton.ButtonPressedEvent += OnGo;

        // The zero-duration tween on nextSoundLeftTime exists only for its OnComplete, which
        // starts the hit-sound chain.
        Holoville.HOTween.HOTween.To(this, 0, new Holoville.HOTween.TweenParms().Prop("nextSoundLeftTime", 0).OnComplete(PlayNextHitmetalSound));
    }

    public void OnShop(tk2dButton evt)
    {
        // Shop's back button reloads Main from the save, so what was spent here is saved first.
        SaveAllData();
        Shop.Show();
    }

    /// <summary>
    /// Points the lock panel at nowCar and refreshes every upgrade board. It runs after each change
    /// of car.
    /// </summary>
    public void FreshList()
    {
        carlockControl.SetCarMoney(nowCar);

        for (int i = 0; i < upList.Length; i++)
        {
            upList[i].Fresh();
        }
    }

    /// <summary>
    /// STORY saves every car plus Main itself. CHAMPIONSHIP saves only this level's money under its
    /// ES2 key and the fixed car's data.
    /// </summary>
    public void SaveAllData()
    {

        if (Main.GetSingle().mode == Main.STORY)
        {
            for (int i = 0; i < cars.Length; i++)
            {
                cars[i].cardata.SaveData();
            }
            Main.GetSingle().Save();
        }

        if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
        {
            ES2.Save(Main.GetSingle().money, "cp.txt?tag=" + Main.GetSingle().championlevel + "money");
            cars[nowIndex].cardata.CpSaveData();
        }

    }

    private void OnMap(tk2dButton evt)
    {
        SaveAllData();

        Main.GetSingle().nowcarData = nowCar;
        // carid is the story's chosen car; championship's car is fixed by the level.
        if (Main.GetSingle().mode == Main.STORY)
            Main.GetSingle().carid = nowIndex;
        // SaveAllData is also passed by name together with this object on the scene change.
        SceneChange.ChangeSceneWithFun("map", "SaveAllData", gameObject);
    }

    /// <summary>
    /// Example: championlevel or nowLevel 0 loads scene "level1".
    /// </summary>
    private void OnGo(tk2dButton evt)
    {

        if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
        {

            Main.GetSingle().nowcarData = nowCar;
            SceneChange.ChangeSceneWithFun("level" + (Main.GetSingle().championlevel + 1), "SaveAllData", gameObject);
        }
        if (Main.GetSingle().mode == Main.STORY)
        {
            Main.GetSingle().nowcarData = nowCar;
            Main.GetSingle().carid = nowIndex;
            SceneChange.ChangeSceneWithFun("level" + (Main.GetSingle().nowLevel + 1), "SaveAllData", gameObject);
        }
    }


    /// <summary>
    /// Does nothing at the last car. The car being left is hidden and reset to startYOffset so it
    /// starts from the same height when shown again.
    /// </summary>
    private void OnRight(tk2dButton evt)
    {
        if (nowIndex < cars.Length - 1)
        {
            cars[nowIndex].gameObject.SetActive(false);
            cars[nowIndex].gameObject.transform.localPosition = Vector3.up * startYOffset;
            nowIndex++;
            cars[nowIndex].gameObject.SetActive(true);
            nowCar = cars[nowIndex].cardata;
            FreshList();
        }
    }
    /// <summary>
    /// Mirror of OnRight. It does nothing at index 0.
    /// </summary>
    private void OnLeft(tk2dButton evt)
    {
        if (nowIndex > 0)
        {
            cars[nowIndex].gameObject.SetActive(false);
            cars[nowIndex].gameObject.transform.localPosition = Vector3.up * startYOffset;
            nowIndex--;
            cars[nowIndex].gameObject.SetActive(true);
            nowCar = cars[nowIndex].cardata;
            FreshList();
        }
    }

    private void Update()
    {
        moneyText.Text = Main.ReturnMoneytxt(Main.GetSingle().money);

        if (Main.GetSingle().mode == Main.STORY)
        {
            if (inHideBoards == true)
            {
                rightButton.transform.localScale = Vector3.zero;
                leftButton.transform.localScale = Vector3.zero;
                goButton.transform.localScale = Vector3.zero;
                mapButton.transform.localScale = Vector3.zero;
            }
            else
            {
                mapButton.transform.localScale = Vector3.one;
                if (nowCar.isUnlock == false)
                {
                    goButton.transform.localScale = new Vector3(0, 0, 0);
                }
                else
                {
                    goButton.transform.localScale = new Vector3(1, 1, 1);
                }
                // With a single car, index 0 is also the last index, so this branch wins and shows
                // only the left arrow.
                if (nowIndex == cars.Length - 1)
                {
                    leftButton.transform.localScale = new Vector3(1, 1, 1);
                    rightButton.transform.localScale = new Vector3(0, 0, 0);
                }
                else if (nowIndex == 0)
                {
                    rightButton.transform.localScale = new Vector3(1, 1, 1);
                    leftButton.transform.localScale = new Vector3(0, 0, 0);
                }
                else
                {
                    rightButton.transform.localScale = new Vector3(1, 1, 1);
                    leftButton.transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }


        // Escape is ignored during a scene load. Otherwise it closes the shop if it is open, or
        // else leaves for the map as the map button does.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (SceneChange.inLoading == false)
            {
                if (Shop.InShow())
                {
                    Shop.Hide();
                }
                else
                {
                    OnMap(mapButton);
                }
            }

        }

    }

    /// <summary>
    /// x is each board's horizontal distance when zoomed in and y when zoomed out. The board's side
    /// sets the sign.
    /// </summary>
    public Vector2 boardPositionLimitVector;

    /// <summary>
    /// The shop button's y position: x when zoomed in, y when zoomed out.
    /// </summary>
    public Vector2 titlePositionLimitVector;

    public float m_time = .5f;

    /// <summary>
    /// Reads inHideBoards before the zoom methods flip it. The camera keeps its own flag,
    /// closedCamera, so the two stay matched only while they start matched and are toggled through
    /// here.
    /// </summary>
    public void Zoom()
    {
        cameraControl.Zoom();
        if (inHideBoards == true)
        {
            ZoomOut();
        }
        else
        {
            ZoomIn();
        }
    }

    public void ZoomOut()
    {
        inHideBoards = false;
        Vector3 temp = Vector3.zero;
        int index;
        for (index = 0; index < upList.Length; index++)
        {
            temp = upList[index].gameObject.transform.localPosition;
            // The first half of the boards goes left and the rest goes right. Example: with 5
            // boards, 5 / 2 = 2, so boards 0 and 1 take the negative x and boards 2 to 4 take the
            // positive x.
            if (index < upList.Length / 2)
            {
                temp.x = -boardPositionLimitVector.y;
            }
            else
            {
                temp.x = boardPositionLimitVector.y;
            }
            Holoville.HOTween.HOTween.Kill(upList[index].gameObject.transform);
            Holoville.HOTween.HOTween.To(upList[index].gameObject.transform, m_time,
                new Holoville.HOTween.TweenParms()
                .Prop("localPosition", temp)
                );
        }


        Holoville.HOTween.HOTween.Kill(shopButton.gameObject.transform);
        temp = shopButton.gameObject.transform.localPosition;
        temp.y = titlePositionLimitVector.y;
        Holoville.HOTween.HOTween.To(shopButton.gameObject.transform, m_time,
    new Holoville.HOTween.TweenParms()
    .Prop("localPosition", temp)
    );
    }

    public void ZoomIn()
    {
        inHideBoards = true;
        Vector3 temp = Vector3.zero;
        int index;
        for (index = 0; index < upList.Length; index++)
        {
            temp = upList[index].gameObject.transform.localPosition;
            if (index < upList.Length / 2)
            {
                temp.x = -boardPositionLimitVector.x;
            }
            else
            {
                temp.x = boardPositionLimitVector.x;
            }
            Holoville.HOTween.HOTween.Kill(upList[index].gameObject.transform);
            Holoville.HOTween.HOTween.To(upList[index].gameObject.transform, m_time,
                new Holoville.HOTween.TweenParms()
                .Prop("localPosition", temp)
                );
        }
        Holoville.HOTween.HOTween.Kill(shopButton.gameObject.transform);
        temp = shopButton.gameObject.transform.localPosition;
        temp.y = titlePositionLimitVector.x;
        Holoville.HOTween.HOTween.To(shopButton.gameObject.transform, m_time,
    new Holoville.HOTween.TweenParms()
    .Prop("localPosition", temp)
    );

    }

    public Vector2 MetalSoundTimeLimit;

    public AudioSource hitMetalSound;

    public float nextSoundLeftTime;

    /// <summary>
    /// Skips when sound is off or the clip is still playing, so this call never starts an
    /// overlapping play.
    /// </summary>
    public void PlayHitMetalSound()
    {
        if (Main.GetSingle().isSoundOn == false || hitMetalSound.isPlaying == true)
        {

        }
        else
        {

            hitMetalSound.Play();
        }
    }

    /// <summary>
    /// Plays the sound once and then schedules itself again after a random delay. Example: a 1 s
    /// clip with MetalSoundTimeLimit (2, 5) fires again after 3 to 6 s.
    /// </summary>
    public void PlayNextHitmetalSound()
    {
        PlayHitMetalSound();
        nextSoundLeftTime = UnityEngine.Random.Range(hitMetalSound.clip.length + MetalSoundTimeLimit.x, hitMetalSound.clip.length + MetalSoundTimeLimit.y);
        Holoville.HOTween.HOTween.To(this, 0, new Holoville.HOTween.TweenParms().Prop("nextSoundLeftTime", 0).Delay(nextSoundLeftTime).OnComplete(PlayNextHitmetalSound));
    }
}
