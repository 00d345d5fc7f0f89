using UnityEngine;

public class Zombie : MonoBehaviour {

    public GameObject doll;
    public GameObject[] bodylist;
    public int money = 1;
    public Animator ani;
    public float crashOverTime = 1f;
    public float bodycrashOverTime = 1f;
    public Doll dolll;
    public float breakSpeed = 20;
    public Vector2 startSpeed = new Vector2(0, 0);
    public float subSpeed = 10;
    public float speed = -10;
    public string clip = "run";
    public string type = "normal";
    public float chaseSpeed = 0; 
    /// <summary>
    /// Set on the first active physics step so the wake-up code (animator on, body non-kinematic)
    /// runs only once.
    /// </summary>
    bool isstart = false;
    /// <summary>
    /// A chaser's spawn position, restored when it is released behind the camera.
    /// </summary>
    Vector3 oldPosition;
    public static string normal = "normal";
    public static string chase = "chase"; 
    public static string jump = "jump";
    public static string stand = "stand";
	void Awake () 
    {
        this.gameObject.tag = "Box"; 
	}
    /// <summary>
    /// bodylist renderers are hidden; their count divides the mass handed to the Doll.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < bodylist.Length; i++)
        {
            bodylist[i].renderer.enabled = false;
        }
        if (type == chase)
        {
            ani.Play("run");
            chaseSpeed = Random.Range(6f, 20f);
        }
        // The doll is parked far below the level and deactivated until a death shows it. Other
        // types start without a doll.
        if (type == normal || type == stand)
        {
            dolll = (Instantiate(doll, new Vector3(0, -10000, 0), Quaternion.Euler(0, 0, 0)) as GameObject).GetComponent<Doll>();
            dolll.InitBody(bodylist, rigidbody2D.mass / bodylist.Length);
            dolll.gameObject.SetActive(false);
        }
        if (type == chase)
        {
            gameObject.layer = 18;
            collider2D.enabled = false;
            collider2D.enabled = true;
            dolll = (Instantiate(doll, new Vector3(0, -10000, 0), Quaternion.Euler(0, 0, 0)) as GameObject).GetComponent<Doll>();
            dolll.InitBody(bodylist, rigidbody2D.mass / bodylist.Length, true);
            dolll.gameObject.SetActive(false);
            oldPosition = transform.position;
            // Hides the chaser far below until the camera has passed its spawn point.
            transform.position = new Vector3(oldPosition.x, -1000000, oldPosition.z);
        }
        // Kinematic and unanimated means nothing moves until FixedUpdate wakes the zombie.
        ani.enabled = false;
        rigidbody2D.isKinematic = true;
    }
    void FixedUpdate()
    {
        // Zombies more than 50 units ahead of the car stay asleep.
        if (transform.position.x - Main.GetSingle().gameRunctrl.car.transform.position.x > 50)
        {
            return;
        }
        // Once the camera is 35 units past, ordinary zombies are removed. A chaser is instead put
        // back at its spawn point, now behind the camera, and starts running after the car.
        if (Main.GetSingle().gameRunctrl.carCamera.transform.position.x - transform.position.x > 35)
        {
            if (type != chase)
            {
                if (type != "view")
                {
                    Destroy(dolll.gameObject);
                }
                Destroy(gameObject);
            }
            else if (!isstart)
            {
                rigidbody2D.isKinematic = false;
                isstart = true;
                ani.enabled = true;
                transform.position = oldPosition;
                ani.Play(clip);
            }
        }
        // View zombies move by Translate at speed each physics step instead of by velocity, and
        // skip all the logic below.
        if (type == "view")
        {
            if (!isstart)
            {
                ani.enabled = true;
                rigidbody2D.isKinematic = false; 
                ani.Play(clip);
            }
            isstart = true;
            transform.Translate(speed * Time.deltaTime, 0, 0);
            return;
        }

        if (type != chase)
        {
            if (!isstart)
            {
                rigidbody2D.isKinematic = false;
                isstart = true;
                ani.enabled = true;
                ani.Play(clip);
            }
            
        }
        // Only x is set, so gravity still controls y. The default speed of -10 walks toward
        // negative x.
        if (type == normal)
        { 
            rigidbody2D.velocity = new Vector2(speed, rigidbody2D.velocity.y);
        }
        if (!rigidbody2D.isKinematic)
        {
            // Vector2.Angle is unsigned, so the target angle is always between 0 and -180. The
            // body tilts toward its direction of travel, covering 10 × deltaTime of the gap per
            // step.
            if (type == jump)
            {
                transform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(transform.rotation.eulerAngles.z, -Vector2.Angle(rigidbody2D.velocity, Vector2.up), 10*Time.deltaTime));
            }
            // The chaser keeps chaseSpeed faster than the car and is pushed down at 20 to stay on
            // the ground.
            if (type == chase)
            {
                rigidbody2D.velocity = new Vector2(Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity.x + chaseSpeed, -20);

                // The animation speeds up with velocity: 30 units/s plays at 1 + 30 × 0.02 = 1.6.
                ani.speed = 1f + rigidbody2D.velocity.x * 0.02f;
                // The chaser switches to a jump when it is within 15 units of the car or its
                // x-speed falls below 5.
                if (Main.GetSingle().gameRunctrl.car.transform.position.x - transform.position.x < 15 || rigidbody2D.velocity.x < 5)
                {
  
                    // The relative speed equals chaseSpeed, so catchUpTime is the gap divided by
                    // chaseSpeed. A 15-unit gap at chaseSpeed 10 gives 1.5 s.
                    float catchUpTime = (Main.GetSingle().gameRunctrl.car.transform.position.x - transform.position.x) / (rigidbody2D.velocity.x - Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity.x);
                    // This simplifies to 20 × catchUpTime, so 1.5 s gives an upward speed of 30.
                    // From the next step on, the type is jump.
                    float jumpvelocity = -0.5f * catchUpTime * (-40);
                    type = jump;  
                    rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x,jumpvelocity);
                    ani.SetTrigger("jump");
                    ani.speed = 1f;
                }
            }
        }
        // A standing zombie that falls faster than 10 units/s down dies and turns into its doll.
        if (type == stand)
        {
            if (rigidbody2D.velocity.y < -10)
            {
                Main.GetSingle().PlaySoundEffect("zombiedead");
                dolll.gameObject.SetActive(true);
                dolll.transform.localScale = transform.localScale;
                dolll.FixBody(bodylist, rigidbody2D.mass / bodylist.Length);
                Destroy(gameObject);
            }

        }

    }
    /// <summary>
    /// Counts a kill and shows the doll with a very light mass (the car's mass / 1000 per part). It
    /// then calls shot with a random index from 0 to 12, since Unity's integer Random.Range
    /// excludes the upper bound.
    /// </summary>
    public void Shot()
    {
        Main.GetSingle().gameRunctrl.monsterKill++;
        dolll.gameObject.SetActive(true);
        dolll.transform.localScale = transform.localScale;
        dolll.FixBody(bodylist, Main.GetSingle().gameRunctrl.car.rigidbody2D.mass / 1000 / bodylist.Length);
        dolll.crashOverTime = 1;
        dolll.SetDoll(0, breakSpeed, new Vector2(0, 10));
        dolll.shot(Random.Range(0, 13), true);
        Main.GetSingle().PlaySoundEffect("zombiedead");
        Main.GetSingle().PlaySoundEffect("splat");
        Destroy(gameObject);
    }
    /// <summary>
    /// Shows the doll with the zombie's own mass per part and hands range to the Doll's Explode.
    /// </summary>
    public void Explode(float range = 50)
    {
        dolll.gameObject.SetActive(true);
        dolll.transform.localScale = transform.localScale;
        dolll.FixBody(bodylist, rigidbody2D.mass / bodylist.Length);
        dolll.crashOverTime = 1;
        dolll.SetDoll(0, breakSpeed, new Vector2(0, 10));
        dolll.Explode(range);
        Destroy(gameObject);
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Another contact in the same physics step finds the doll out: the zombie is already dead
        // and waits only for its Destroy.
        if (dolll && dolll.gameObject.activeSelf)
        {
            return;
        }
        // On contact with layer 8 or 13, the car loses speed scaled by the mass ratio. With zombie
        // mass 1, car mass 10 and subSpeed 10, the loss is 1 unit/s.
        if (type == normal || type == stand)
        {
            if (other.gameObject.layer == 8 || other.gameObject.layer == 13)
            {
                if (Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity.x > 8)
                {
                    Main.GetSingle().PlaySoundEffect("splat");
                }
                Vector2 carbodyspeed = Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity;
                float subspeed = rigidbody2D.mass / Main.GetSingle().gameRunctrl.car.rigidbody2D.mass * subSpeed;
                Main.GetSingle().gameRunctrl.monsterKill++;
                dolll.gameObject.SetActive(true);
                dolll.transform.localScale = transform.localScale;
                dolll.crashOverTime = crashOverTime;
                dolll.SetDoll(crashOverTime, breakSpeed, new Vector2(0, 0));
                Main.GetSingle().gameRunctrl.gameRunUi.AddText();

                Main.GetSingle().PlaySoundEffect("zombiedead");
                // Layer 13 uses the car's sawLevel. Level 0 takes the full loss. Level 1 takes 40%
                // and calls shot(6). Level 2 breaks the body and takes 10%. Every level above 0
                // adds blood to the saw.
                if (other.gameObject.layer == 13)
                {
                    if (Main.GetSingle().gameRunctrl.car.sawLevel == 0)
                    {

                        carbodyspeed.x -= subspeed;
                        dolll.FixBody(bodylist, rigidbody2D.mass / bodylist.Length);
                    }
                    if (Main.GetSingle().gameRunctrl.car.sawLevel > 0)
                    {
                        Main.GetSingle().gameRunctrl.car.sawCtrl.AddBlood(0.5f);
                    }
                    if (Main.GetSingle().gameRunctrl.car.sawLevel == 1)
                    {
                        carbodyspeed.x -= subspeed * 0.4f;
                        dolll.shot(6, false);
                        dolll.FixBody(bodylist, rigidbody2D.mass / 5 / bodylist.Length);
                    }
                    if (Main.GetSingle().gameRunctrl.car.sawLevel == 2)
                    {
                        dolll.BreakBody();
                        Main.GetSingle().PlaySoundEffect("saw");
                        carbodyspeed.x -= subspeed * 0.1f;
                        dolll.FixBody(bodylist, rigidbody2D.mass / 10 / bodylist.Length);
                    }
                }
                else
                {
                    carbodyspeed.x -= subspeed;
                    dolll.FixBody(bodylist, Main.GetSingle().gameRunctrl.car.rigidbody2D.mass / 10 / bodylist.Length);
                }
                // The clamp stops a hit from ever pushing the car backward.
                if (carbodyspeed.x < 0)
                {
                    carbodyspeed.x = 0;
                }
                Main.GetSingle().gameRunctrl.car.rigidbody2D.velocity = carbodyspeed;
                Destroy(gameObject);

            }
        }
        if (type == normal)
        {
            // Any box-layer object other than "dangercan" or "gun" kills a normal zombie. A "gun"
            // within 5 units instead starts the explosion on its parent's RocketCtrl.
            if (other.gameObject.layer == LayerCtrl.boxLayerIndex)
            {
                if (other.gameObject.name != "dangercan" && other.gameObject.name != "gun")
                {
                    Main.GetSingle().PlaySoundEffect("zombiedead");
                    dolll.gameObject.SetActive(true);
                    dolll.transform.localScale = transform.localScale;
                    dolll.FixBody(bodylist, rigidbody2D.mass / bodylist.Length);
                    Destroy(gameObject);
                }
                if (other.gameObject.name == "gun")
                {
                    Debug.LogError("Trigger On Gun");
                    if (Vector3.Distance(other.transform.position, transform.position) < 5)
                    {
                        if (other.transform.parent)
                        {
                            other.transform.parent.gameObject.GetComponent<RocketCtrl>().Startexpole();
                        }
                    }
                }
            }
        }
        // A jumping zombie dies on any contact. On layer 8, the doll is joined to the touched
        // rigidbody with ConnectBody and pushed along x. On other layers, it gets a push of (30,
        // 0).
        if (type == jump)
        {
            if (other.gameObject.layer != 8)
            {
                Main.GetSingle().PlaySoundEffect("splat");
                Main.GetSingle().PlaySoundEffect("zombiedead");
                dolll.gameObject.SetActive(true);
                // The doll's x-scale is negated, so it faces the opposite way from the zombie.
                dolll.transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                dolll.FixBody(bodylist, rigidbody2D.mass / bodylist.Length, true);
                dolll.crashOverTime = crashOverTime;
                dolll.SetDoll(1, 0f, new Vector2(30, 0));

                Destroy(gameObject);
            }
            if (other.gameObject.layer == 8)
            {
                Main.GetSingle().PlaySoundEffect("zombiedead");
                dolll.gameObject.SetActive(true);
                dolll.transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                dolll.FixBody(bodylist, 0, true);
                dolll.crashOverTime = 0;
                dolll.ConnectBody(other.gameObject.rigidbody2D, 0.5f);
                dolll.SetDoll(0, breakSpeed, new Vector2(1000, 0));

                Destroy(gameObject);
            }

        }
    }
}
