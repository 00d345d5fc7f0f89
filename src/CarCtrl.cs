/*
 * Builds and drives a 2D physics car. FixData copies the selected car's upgrade levels from Main's
 * current CarData into tuning fields. StupCar then calls CreateCar, which gives each wheel a
 * spring, slider and hinge suspension and a collider body, and attaches the saw, gun and nitro
 * prefabs when they are equipped. Once CreateCar has finished, FixedUpdate burns fuel, runs
 * CtrlCar and updates the engine sound on each physics step. CtrlCar reads the public dir and
 * angledir fields to drive the hinge motors and tilt the body, applies the timed boost, and awards
 * flip and long-jump scores to the game run controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarCtrl : MonoBehaviour {

    public string CarName = "GrayCar";
    public float maxBooster = 10;
    public float fuel = 60;
    public float gasTime = 10;
     // 悬挂长度
    public float suspensionDis = 1;
    // 震动频率
    public float frequency = 20;
    // 摩擦力
    public float wheelFriction = 100;
    // 弹力
    public float wheelBounciness = 0.5f;
     // 引擎输出
    public float moto = 30;
    // 引擎速度
    public float speed = -3000;
    /// <summary>
    /// Boost push direction: CtrlCar resets it to the body's right axis on every step, then
    /// flattens its y part by the tilt before applying it.
    /// </summary>
    public Vector3 addForceValue;
    // 车身材质
    public Material carBodyMaterial;
    public Vector2 cameraAnchor;
    /// <summary>
    /// Starting fuel and boost time recorded by FixData; fuel and boostTime count down from these
    /// amounts.
    /// </summary>
    public float fullFuel;
    public float fullBooster;
     // 锯子等级信息
    public int sawLevel;
    public Transform sawPosition = null;
    public SawCtrl sawCtrl = null;
     // 枪械信息
    public int gunLevel;
    public Transform gunPosition = null;
    public bool gunOpen;
    public GameObject gun;
    public int gunNumber;

    //轮胎运用信息
    public List<bool> wheeluse = new List<bool>();
    //震动阻力
    public float dampingRatio;
    // 悬挂质量
    public float suspensionMass;
    // 轮胎质量
    public float wheelMass;
    // 轮胎等级
    public int wheelLevel;
    /// <summary>
    /// Height on the car body, in its local space, where each wheel's spring and slider joints
    /// attach.
    /// </summary>
    public float yOffet;

    /// <summary>
    /// Visual wheel objects. CreateCar hides their renderers, builds a physics wheel for each one
    /// and reparents them under their suspension bodies, so wheels[i] lines up with wheeluse[i].
    /// </summary>
    public GameObject[] wheels;
    /// <summary>
    /// Speed cap that FixedUpdate applies whenever boost is off.
    /// </summary>
    public float maxSpeed;

    public List<float> wheelradiu = new List<float>();
    public int motoLevel = 0;

    /// <summary>
    /// Hinge joint of each suspension; its motor turns the matching wheel body.
    /// </summary>
    public List<HingeJoint2D> suspensions;
    public List<GameObject> wheelBodyList;
    /// <summary>
    /// Ground detectors, one per wheel; the car counts as airborne only while none of them reports
    /// InGround.
    /// </summary>
    public List<DecteWheelHitRoad> wheelDectes;

    /// <summary>
    /// Drive input read by CtrlCar: 1 drives the motors and adds body torque, and 0 holds the
    /// motors at zero speed. CtrlCar resets it to 0 outside the run state.
    /// </summary>
    public int dir = 0;
    /// <summary>
    /// Tilt input: 1 adds -carTorque, -1 adds +carTorque, and any other value adds nothing.
    /// </summary>
    public int angledir = 0;
    public float carTorque = 10;

    // 金木车补充信息
    // 是否加速
    public Transform boosterPosition;
    public bool boosCanUse = false;
    /// <summary>
    /// Boost acts while this is true and boostTime remains; CtrlCar clears it when boostTime runs
    /// out.
    /// </summary>
    public bool boostOpen = false;
    public float boostTorque;
    public float boostTime = 10;
    public float boostMaxSpeed = 10;
    public float boostAddSpeed = 100;
    public GameObject nos;
    // 是否着陆
    public bool hitRoad = false;

    /// <summary>
    /// Body torque added while driving, computed by StupCar.
    /// </summary>
    public float moveTorque;

    public int hitnumber = 0;
   public  AudioSource motoaudio;
   public float pitchAddSpeed = 1.0f;

   /// <summary>
   /// Set at the end of CreateCar; FixedUpdate does nothing until it is true.
   /// </summary>
   private bool hasCreat = false;

    /// <summary>
    /// Set by StupCar for mini-game cars; FixedUpdate and CtrlCar return at once while it is true.
    /// </summary>
    private bool isMiniGame = false;

    // 加分相关
    public float currentRotationCount = 0f;
    /// <summary>
    /// Z angle from the previous CtrlCar step, used to measure how far the body turned since then.
    /// </summary>
    public float preCarRotationZ = 0f;
    public float flyDistanceCount = 0f;
    /// <summary>
    /// X position from the previous airborne step; flight distance grows by the change in x only.
    /// </summary>
    public float preCarPositionX = 0f;
    /// <summary>
    /// Both gravity scales are 1 as set here, so switching between them does not change gravity
    /// unless they are edited.
    /// </summary>
    private float gravityScaleBooster = 1f;
    private float gravityScaleNormal = 1f;

    // 正常状态角度
    private float angleNormal = 10f;
    // 加速状态角度
    private float angleBooster = 50f;
    public float rigidbodyDrag = 0.2f;
   
    public bool hasAddFlyScore = false;
    /// <summary>
    /// Airborne horizontal distance that earns the leap score; the score message also shows it.
    /// </summary>
    private float flyScoreDistance = 150f;

    public static int maxCarHeight = -400;

	/// <summary>
	/// Seeds the x baseline used by the flight distance count.
	/// </summary>
	void Start () {
        preCarPositionX = transform.position.x;
	}
  
    /// <summary>
    /// Locks every driving wheel by giving its hinge motor zero speed and a very large torque
    /// limit. It reads wheeluse by suspension index, so wheeluse needs at least as many entries as
    /// suspensions.
    /// </summary>
    public void SetStop()
    {
        for (int i = 0; i < suspensions.Count; i++)
        {
            if (wheeluse[i])
            {
                suspensions[i].useMotor = true;
                // JointMotor2D is a struct, so the copy is changed and then assigned back for the
                // change to take effect.
                JointMotor2D motor = suspensions[i].motor;
                motor.maxMotorTorque = 1000000;
                motor.motorSpeed = 0;
                suspensions[i].motor = motor;
            }
        }
    }

    /// <summary>
    /// Copies the current car's upgrade levels from Main into this car's tuning fields. It has to
    /// run before CreateCar, because CreateCar reads wheelFriction and speed when it builds the
    /// physics material and the wheels. Later changes to wheelFriction do not reach a material that
    /// is already built.
    /// </summary>
    public void FixData()
    {

        CarData carData = Main.GetSingle().nowcarData;

        // 设置油料信息
        fuel = carData.firstgas + carData.addgas * carData.nowgasLevel;
        fullFuel = fuel;
        Debug.Log("addGas : " + carData.addgas + "-> Add Levet : " + carData.gasLevelMoney.Length + " --> Total Fuel : " + fullFuel + " --> now fuel " + fuel);

        // 设置锯子信息
        if (carData.weaponEquip)
        {

            // Level 0 means no saw, so the stored weapon level is shifted up by one. StupCar
            // spawns the saw for any level above 0.
            sawLevel = carData.nowweaponLevel + 1;
        }
        else
        {
            sawLevel = 0;
        }

        // 设置枪械信息
        gunOpen = carData.gunEquip;
        // Ammo grows linearly with the gun level: firstGun 20, addGun 5 and level 3 give 35.
        gunNumber = carData.firstGun + carData.nowgunLevel * carData.addGun;

        // 设置发动机等级信息
        moto = carData.engineLevelData[carData.nowengineLevel];
        motoLevel = carData.nowengineLevel;

        // 设置轮胎速度信息
        speed = carData.wheelLevelData[carData.nowwheelLevel];
        wheelLevel = Main.GetSingle().nowcarData.nowwheelLevel;

        // 设置金木增幅器信息
        boosCanUse = carData.boostEquip;

        // maxBooster is the boostTime formula evaluated at level boostLevelMoney.Length - 1:
        // firstTime 5, addTime 2 and four price entries give 11.
        maxBooster = carData.firstTime + carData.addTime * (carData.boostLevelMoney.Length - 1);
        boostTime = carData.firstTime + carData.addTime * carData.nowboostLevel;
        fullBooster = boostTime;
        Debug.Log("addTime : " + carData.addTime + "-> Add Levet : " + carData.boostLevelMoney.Length + " --> Total Booster : " + fullBooster + " --> now Time : " + boostTime);

        // 设置轮胎摩擦力信息
        if (Main.GetSingle().nowcarData.nowwheelLevel == 0)
        {
            wheelFriction = 0.5f;
        }
        if (Main.GetSingle().nowcarData.nowwheelLevel == 1)
        {
            wheelFriction = 0.75f;
        }
        if (Main.GetSingle().nowcarData.nowwheelLevel == 2)
        {
            wheelFriction = 1.00f;
        }

    }

    /// <summary>
    /// Builds the wheel physics through CreateCar, then adds each optional part only when it is
    /// equipped and not already present, so the parts are not spawned twice. Prefabs load from
    /// Resources under Car/&lt;CarName&gt;/ as Saw, Gun and Nos.
    /// </summary>
    public void StupCar(bool isminigame = false)
    {
        for (int i = 0; i < wheels.Length; i++) { 
       
        
        }
   

        if (carBodyMaterial != null)
        {
            carBodyMaterial.SetFloat("_a", 0);
        }




        CreateCar(isminigame);

        if (sawCtrl == null && sawLevel > 0)
        {
            sawCtrl = ((GameObject)Instantiate(Resources.Load("Car/" + CarName + "/Saw"), sawPosition.position, Quaternion.Euler(0,0,0))).GetComponent<SawCtrl>();
            sawCtrl.gameObject.transform.parent = this.transform;
        }

        if (gun == null && gunOpen)
        {
            gun = (GameObject)Instantiate(Resources.Load("Car/" + CarName + "/Gun"), gunPosition.position, Quaternion.Euler(0, 0, 0));
            // The gun copies the car's x and y scale, so a car with a negative x scale also gets a
            // flipped gun.
            gun.transform.localScale = new Vector3(transform.localScale.x,transform.localScale.y,1);   
            gun.transform.parent = this.transform;
            // Mini-game cars remove whichever of the two gun controller components the prefab
            // carries.
            if (isminigame)
            {
                if(gun.GetComponent<GunCtrl>())
                    Destroy(gun.GetComponent<GunCtrl>());

                if (gun.GetComponent<GunCtrl2>())
                    Destroy(gun.GetComponent<GunCtrl2>());


            }

        }


     
        if (nos == null && boosCanUse) {
            nos = (GameObject)Instantiate(Resources.Load("Car/" + CarName + "/Nos"));
            nos.transform.parent = this.transform;
            nos.transform.localPosition = boosterPosition.localPosition;
        }

        // Drive torque scales with the number of wheeluse entries, whether or not they drive: moto
        // 30 with four entries gives -120.
        moveTorque = -(moto * wheeluse.Count);


        // A kinematic body is not moved by forces or gravity, so the mini-game car moves only when
        // its position or velocity is set.
        if (isminigame)
        {
            isMiniGame = true;
            rigidbody2D.isKinematic = true;
        }
    }

    /// <summary>
    /// Builds the physics rig under a new root object named Car. In mini-game mode it stops right
    /// after creating that root, so no wheel bodies are built and hasCreat stays false.
    /// </summary>
    public void CreateCar(bool ismini = false)
    {
        GameObject carRoot = new GameObject();
        carRoot.name = "Car";
        if (ismini) { 
        
        return ;
        
        }
        // Drag is reset to 0.2 on every build, overriding any inspector value of rigidbodyDrag.
        rigidbodyDrag = 0.2f;
        this.rigidbody2D.drag = rigidbodyDrag;

      

        this.transform.parent = carRoot.transform;

        // One material, built from the friction and bounciness in effect at this moment, is shared
        // by all wheel colliders.
        PhysicsMaterial2D wheelmaterial = new PhysicsMaterial2D();
        wheelmaterial.bounciness = wheelBounciness;
        wheelmaterial.friction = wheelFriction;



        // Each wheel needs a wheeluse entry at the same index.
        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i].renderer.enabled = false;
            // Road-touching collider body. It carries the ground detector and sits under the root
            // as a sibling of the car, not as its child.
            GameObject wheelbody = new GameObject();
            wheelbody.layer = 8;
       
            wheelbody.name = wheels[i].name + "collider";
            wheelbody.AddComponent<DecteWheelHitRoad>();
            wheelbody.AddComponent<Rigidbody2D>();
            wheelbody.GetComponent<Rigidbody2D>().mass = wheelMass;

            wheelbody.transform.position = wheels[i].transform.position;
            wheelbody.transform.parent = carRoot.transform;

            wheelbody.AddComponent<CircleCollider2D>();

            wheelbody.GetComponent<CircleCollider2D>().sharedMaterial = wheelmaterial;
            wheelbody.collider2D.enabled = false;
            wheelbody.collider2D.enabled = true;
            wheelbody.rigidbody2D.isKinematic = true;
            wheelbody.transform.position = wheels[i].transform.position;
            wheelbody.rigidbody2D.isKinematic = false;
            // The radius defaults to 0.5 units. A SpriteRenderer wheel uses its sprite width at
            // 100 pixels per unit, so a 128-pixel sprite at scale 1 gives 0.64. A tk2dSprite wheel
            // uses its mesh width, and it wins if both components are present.
            float radius = 0.5f;
            if (wheels[i].GetComponent<SpriteRenderer>())
            {
                radius = wheels[i].GetComponent<SpriteRenderer>().sprite.rect.width / 100 / 2 * wheels[i].transform.localScale.x;
            }
            if (wheels[i].GetComponent<tk2dSprite>())
            {
                radius = wheels[i].GetComponent<MeshFilter>().mesh.bounds.size.x * wheels[i].transform.localScale.x / 2;
            }
            wheelbody.GetComponent<CircleCollider2D>().radius = radius;
       
            // Suspension body between the car and the wheel. The spring pulls it toward the anchor
            // at (wheel local x, yOffet) on the car body. The slider limits its travel to between
            // -suspensionDis and 0. The hinge joins it to the wheel body, so the hinge motor turns
            // the wheel.
            GameObject suspension = new GameObject();
            suspension.layer = 8;

            suspension.transform.parent = carRoot.transform;
            suspension.transform.position = wheels[i].transform.position;
            suspension.name = wheels[i].name + "suspension";
            suspension.AddComponent<Rigidbody2D>();
            suspension.rigidbody2D.mass = suspensionMass;
            suspension.rigidbody2D.gravityScale = 1;

            suspension.AddComponent<SpringJoint2D>();

            suspension.GetComponent<SpringJoint2D>().connectedAnchor = new Vector2(wheels[i].transform.localPosition.x,yOffet);
            suspension.GetComponent<SpringJoint2D>().distance = suspensionDis;
            suspension.GetComponent<SpringJoint2D>().connectedBody = this.rigidbody2D;
            suspension.GetComponent<SpringJoint2D>().frequency = frequency;
            suspension.GetComponent<SpringJoint2D>().dampingRatio = dampingRatio;
            suspension.GetComponent<SpringJoint2D>().collideConnected = true;
            suspension.AddComponent<SliderJoint2D>();
            suspension.GetComponent<SliderJoint2D>().collideConnected = true;
            suspension.GetComponent<SliderJoint2D>().connectedBody = this.rigidbody2D;
            suspension.GetComponent<SliderJoint2D>().connectedAnchor = new Vector2(wheels[i].transform.localPosition.x, yOffet);
            JointTranslationLimits2D limits = suspension.GetComponent<SliderJoint2D>().limits;
            limits.max = 0;
            limits.min = -suspensionDis;
            suspension.GetComponent<SliderJoint2D>().limits = limits;
            suspension.GetComponent<SliderJoint2D>().useLimits = true;
            suspension.AddComponent<HingeJoint2D>();
            suspension.GetComponent<HingeJoint2D>().connectedBody = wheelbody.rigidbody2D;
            
       
            // The wheel component receives its physics body, detector, radius and drive flag.
            // maxDis is the wheel's local y plus 1 minus suspensionDis: a y of -0.5 with
            // suspensionDis 1 gives -0.5.
            wheel mywheel = wheels[i].AddComponent<wheel>();
            mywheel.Target = wheelbody.transform;
            mywheel.maxDis = wheels[i].transform.localPosition.y +1 - suspensionDis;

            mywheel.decteWheel = wheelbody.GetComponent<DecteWheelHitRoad>();
            mywheel.decteWheel.radius = radius;
            wheelDectes.Add(mywheel.decteWheel);
            mywheel.radius = radius;
            mywheel.car = this;
            mywheel.drivingWheel = wheeluse[i];
            // rotationScale is speed / 50, so the default -3000 gives -60.
            mywheel.rotationScale = speed / 50;

            // Entries are appended in wheel order, which keeps index i in suspensions,
            // wheelBodyList and wheelDectes aligned with wheels[i].
            suspensions.Add(suspension.GetComponent<HingeJoint2D>());
            wheelBodyList.Add(wheelbody);
            // From here on, the visual wheel moves with its suspension body.
            wheels[i].transform.parent = suspension.transform;
     
        }
        hasCreat = true;
    }

    /// <summary>
    /// Runs on each physics step after fuelCtrl. It does nothing for mini-game cars or in the ready
    /// state. Otherwise it updates scoring, applies boost and tilt, and sets the drive motors from
    /// dir, braking them and zeroing dir whenever the state is not run.
    /// </summary>
    void CtrlCar()
    {
        if (isMiniGame)
        {
            return;
        }

        if (Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.ready)
        {
            return;
        }

        //翻转得分判断
        float cuttentZDelta = transform.localRotation.eulerAngles.z - preCarRotationZ;
        if (cuttentZDelta < -180)
            cuttentZDelta += 360;
        else if (cuttentZDelta > 180)
            cuttentZDelta -= 360;
        currentRotationCount += cuttentZDelta;
        preCarRotationZ = transform.localRotation.eulerAngles.z;

        //飞天得分判断 距离150米         
        for (int i = 0; i < wheelDectes.Count; i++)
        {
            if (wheelDectes[i].InGround)
            {
                flyDistanceCount = 0;
                hasAddFlyScore = false;
                preCarPositionX = transform.position.x;
                break;
            }

            if (i == wheelDectes.Count - 1)
            {
                // Only horizontal movement counts and moving left subtracts, so the leap score
                // needs 150 units of net forward travel while every wheel is off the ground.
                flyDistanceCount += transform.position.x - preCarPositionX;
                preCarPositionX = transform.position.x;
                if (flyDistanceCount > flyScoreDistance && !hasAddFlyScore)
                {
                    AddFlyScore(50);//飞天50分
                }
            }
        }

        // One full turn either way scores 60 and removes 360 from the count, keeping the
        // remainder: 365 scores and leaves 5. Turning back undoes progress toward the next flip.
        if (Mathf.Abs(currentRotationCount) > 360)
        {
            AddRotationScore(60);
            if (currentRotationCount > 360)
            {
                currentRotationCount -= 360;
            }
            else if (currentRotationCount < -360)
            {
                currentRotationCount += 360;
            }
        }
 

        if(!boostOpen && rigidbody2D.gravityScale == gravityScaleBooster)
            rigidbody2D.gravityScale = gravityScaleNormal;

        addForceValue = transform.right;
        // Boost runs only in the run state and only while boostTime lasts; the countdown subtracts
        // Time.deltaTime on each step.
        if (boostOpen && Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.run)
        {
            if (boostTime > 0)
            {
                rigidbody2D.gravityScale = gravityScaleBooster;
                boostTime -= Time.deltaTime;
                // Forces and clamps apply only when Time.frameCount is even; several physics steps
                // in one rendered frame all see the same frame count.
                if (Time.frameCount % 2 == 0) {
                    Vector2 monvevector = rigidbody2D.velocity;
                    // Vertical speed is capped at the horizontal speed first, and then the whole
                    // speed is capped at boostMaxSpeed.
                    if(monvevector.y > monvevector.x)
                    {
                      monvevector.y = monvevector.x;
                      rigidbody2D.velocity = monvevector;
                    }
                    if (monvevector.magnitude > boostMaxSpeed)
                    {
                        rigidbody2D.velocity = monvevector.normalized * boostMaxSpeed;
                    }
                    rigidbody2D.AddTorque(boostTorque);
                    float eulerAngleZ = transform.eulerAngles.z;
                    // The car is pushed only while its z angle is strictly between 0 and 90 or
                    // between 270 and 360. The y part of the push is scaled by the sine of the
                    // tilt: at 30 degrees, right is (0.87, 0.5) and y becomes 0.25.
                    if ((eulerAngleZ> 0 && eulerAngleZ < 90) || (eulerAngleZ > 270 && eulerAngleZ <360))
                    {
                        addForceValue.y = Mathf.Sin(Vector3.Angle(Vector3.right,transform.right) * Mathf.Deg2Rad) * addForceValue.y;
                        rigidbody2D.AddForce(addForceValue * boostAddSpeed);
                        // Wheel and suspension bodies get the same push and are clamped along the
                        // car's velocity direction. wheelBodyList and suspensions are indexed by
                        // the wheels count, which CreateCar keeps equal to theirs.
                        for (int i = 0; i < wheels.Length; i++) { 
                        
                        
                            wheelBodyList[i].rigidbody2D.AddForce(addForceValue * boostAddSpeed);

                            if (monvevector.magnitude > boostMaxSpeed)
                            {
                                wheelBodyList[i].rigidbody2D.velocity = monvevector.normalized * boostMaxSpeed;
                            }
                            suspensions[i].gameObject.rigidbody2D.AddForce(addForceValue * boostAddSpeed);
                            if (monvevector.magnitude > boostMaxSpeed)
                            {
                                suspensions[i].rigidbody2D.velocity = monvevector.normalized * boostMaxSpeed;
                            }
                        }
                    }
                }
              
            }
            else
            {
                // Once boost time is used up, boost ends and the nos sound is stopped.
                boostOpen = false;
                if (Main.GetSingle().isSoundOn)
                {
                    AudioController.Stop("nos", 0.5f);
                }
            }
        }
        
        if (angledir == 1)
        {
            rigidbody2D.AddTorque(-carTorque);
        }
        if (angledir == -1)
        {
            rigidbody2D.AddTorque(carTorque);
        }

        // Outside the run state, the driving wheels brake with zero motor speed and a torque limit
        // of moto. On a win, their angular drag is raised so they almost stop turning. dir is then
        // zeroed and the method returns before any drive is applied.
        if (Main.GetSingle().gameRunctrl.gameState != GameRunCtrl.run)
        {
                for (int i = 0; i < suspensions.Count; i++)
                {
                    if (wheeluse[i])
                    {
                        suspensions[i].useMotor = true;
                        JointMotor2D motor = suspensions[i].motor;
                        motor.maxMotorTorque = moto;
                        motor.motorSpeed = 0;
                        suspensions[i].motor = motor;
                    }
                }
            if (Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.win) { 
                for (int i = 0; i < suspensions.Count; i++)
                {
                    if (wheeluse[i])
                    {
                        wheelBodyList[i].rigidbody2D.angularDrag = 10000000;
                    }
                }
            }

            dir = 0;
            return;
        }

        // Driving spins the hinge motors at -|speed| whatever the sign of speed, and the body also
        // gets moveTorque.
        if (dir == 1)
        {
       
            for (int i = 0; i < suspensions.Count; i++)
            {
                if (wheeluse[i])
                {
                    suspensions[i].useMotor = true;
                    JointMotor2D motor = suspensions[i].motor;
                    motor.maxMotorTorque = moto;
                    motor.motorSpeed = -Mathf.Abs(speed);
                    suspensions[i].motor = motor;
                }
            }
        }
        // Idle holds the driving wheels at zero speed, braking with up to moto torque.
        if (dir == 0)
        {
         
            for (int i = 0; i < suspensions.Count; i++)
            {
                if (wheeluse[i])
                {
                    suspensions[i].useMotor = true;
                    JointMotor2D motor = suspensions[i].motor;
                    motor.maxMotorTorque = moto;
                    motor.motorSpeed = 0;
                    suspensions[i].motor = motor;
                }
            }
        }
        if (dir == 1)
        {
            rigidbody2D.AddTorque(moveTorque);
        }
    
    }

    /// <summary>
    /// Volume follows the sound setting. While dir is not 0, the pitch rises by pitchAddSpeed per
    /// second up to 1.1 + 0.1 × motoLevel, which is 1.3 at level 2. When idle outside the ready
    /// state it falls at the same rate to a floor of 0; in the ready state it is left unchanged.
    /// </summary>
    void MotoSoundCtrl()
    {
        if (Main.GetSingle().isSoundOn)
        {
            motoaudio.volume = 1f;
        }
        else {
            motoaudio.volume = 0;

        }
        
        if (dir != 0)
        {
            motoaudio.pitch += pitchAddSpeed * Time.deltaTime;
            if (motoaudio.pitch > 1.1f + (motoLevel * 0.1f))
            {
                motoaudio.pitch = 1.1f + (motoLevel * 0.1f);
            }
        }
        else
        {
            if (Main.GetSingle().gameRunctrl.gameState != GameRunCtrl.ready)
            {
                motoaudio.pitch -= pitchAddSpeed * Time.deltaTime;
                if (motoaudio.pitch < 0)
                {
                    motoaudio.pitch = 0;

                }
            }
            else
            {

            }
        }


        
    }

    /// <summary>
    /// Burns one unit of fuel per second while driving in the run state. The last step can take
    /// fuel slightly below 0 (0.01 minus a 0.02 step gives -0.01), and burning then stops.
    /// </summary>
    void fuelCtrl()
    {
        if (Main.GetSingle().gameRunctrl.gameState == GameRunCtrl.run && dir == 1)
        {
            if (fuel > 0)
            {
                fuel -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Each step runs fuel, then control, then the speed cap, then sound. The maxSpeed cap applies
    /// only without boost, because boost clamps to boostMaxSpeed itself.
    /// </summary>
    void FixedUpdate()
    {
        if (isMiniGame)
        {
            return;
        }

        if (!hasCreat)
        {
            return;
        }

        fuelCtrl();
        CtrlCar();

        if (!boostOpen)
        {
            if (rigidbody2D.velocity.magnitude > maxSpeed)
            {
                rigidbody2D.velocity = rigidbody2D.velocity.normalized * maxSpeed;
            }
        }
        MotoSoundCtrl();
    }

    /// <summary>
    /// Applies the same volume rule as MotoSoundCtrl before playback starts, so a muted game starts
    /// silent.
    /// </summary>
    public void PlayMotoAudio()
    {
        if (Main.GetSingle().isSoundOn)
        {
            motoaudio.volume = 1f;
        }
        else {
            motoaudio.volume = 0;

        }
        motoaudio.Play();
    }



  /// <summary>
  /// Has no guard, so each full turn that CtrlCar counts adds the score again.
  /// </summary>
  public void AddRotationScore(int rotationScore = 60)
  {
      Debug.Log(" Add Rotation Score!");
      Main.GetSingle().gameRunctrl.gameRunUi.AddText("Flip！+" + rotationScore +" Scores",false);
      Main.GetSingle().gameRunctrl.carEffectScore += rotationScore;
  }

  /// <summary>
  /// Scores at most once per airborne stretch; CtrlCar clears hasAddFlyScore when any wheel touches
  /// the ground.
  /// </summary>
  public void AddFlyScore( int flyScore=50)
  {
        if (hasAddFlyScore)
            return;

        hasAddFlyScore = true;
       Debug.Log(" Add Fly Score");
       Main.GetSingle().gameRunctrl.gameRunUi.AddText(flyScoreDistance + "m LEAP! +" + flyScore + " SCORES",false);
       Main.GetSingle().gameRunctrl.carEffectScore += flyScore;
  }
}
