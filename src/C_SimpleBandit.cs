/*
 * Runs one bandit enemy from arrival to removal. The component sits on a child object, and it
 * positions and finally destroys that child's parent, the bandit's root. Awake starts f_Teleport,
 * which marks the bandit as active and fades it in at its door. Update then starts f_DestroyEnemys
 * once, and that starts f_Move_Band and the life_time countdown. Each frame Update reads static
 * C_GameController flags and swipe input to choose an exit: shot dead, vacuumed up, dropped
 * through the hatch, frozen, burned, or running off. Most exits clear the door's C_Door.isBusy
 * before destroying the root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Telbevex.SpriteDeformerTools;

/// <summary>
/// Needs an Animator, a PolygonCollider2D and a BoxCollider2D on this object, a parent to destroy,
/// and children found by name: bandit_norm, skeleton, mark, common_garbage, and run holding run1 to
/// run3.
/// </summary>
public class C_SimpleBandit : MonoBehaviour
{
    /// <summary>
    /// Indexed by number_door. Each entry needs a C_Door, a gar_door_closed child with a
    /// SpriteRenderer and an Animator, a gar_door_open child with a SpriteRenderer, and a first
    /// child whose Animator has a "drag" bool.
    /// </summary>
    public List<GameObject> enter_doors;
    public int number_door;

    /// <summary>
    /// Update compares this to hp and kills the bandit when they are equal. It then increments it
    /// once, so the check cannot fire again. While it is below 3 it also indexes ml_skullSprite and
    /// sets how many skulls are shown.
    /// </summary>
    public int count_shot;

    public float respawn_time = 3.0f;

    /// <summary>
    /// When true, Update skips the hp == count_shot death check entirely.
    /// </summary>
    public bool bullet_imunitet = false;

    /// <summary>
    /// Seconds f_DestroyEnemys waits before a bandit that is still alive runs away and resets the
    /// cash.
    /// </summary>
    public float life_time = 10;
    /// <summary>
    /// Stored at mouse down and read again at mouse up, so a swipe counts for the bandit that was
    /// under the pointer when the press started.
    /// </summary>
    RaycastHit2D hit;
    Vector3 lastMousePos;
    Vector3 touchDelta;
    Vector3 newMousePos;

    /// <summary>
    /// Moved to the root's position and played when a frozen bandit is shot dead. f_Froze also
    /// hands it to the door.
    /// </summary>
    public ParticleSystem freeze;

    /// <summary>
    /// Set at the very start of f_Froze. It blocks a second freeze and switches f_ActionController
    /// to its frozen swipe branch.
    /// </summary>
    public bool is_froze = false;
    public int hp = 3;

    /// <summary>
    /// Cooldown gate for health_manipulate. It is false for KD seconds after a hit.
    /// </summary>
    bool GetDamage = true;

    /// <summary>
    /// Its x scale serves as the bar that this bandit's shots shrink. Zero means empty.
    /// </summary>
    public GameObject health;

    private float smoofing_bandit = 5f;

    /// <summary>
    /// Amount subtracted from health's x scale per hit.
    /// </summary>
    public float damage;
    /// <summary>
    /// Seconds to wait before a shot, and again as the cooldown after a hit.
    /// </summary>
    public float KD;
    /// <summary>
    /// Every bandit runs f_ActionController on the same click. Matching the clicked collider's id
    /// to this one makes only the touched bandit react.
    /// </summary>
    public int id;
    public int local_id;
      
    public GameObject press;

    public GameObject die_view;

    /// <summary>
    /// Marks the bandit as leaving. It ends both movement loops and stops health_manipulate from
    /// dealing damage.
    /// </summary>
    public bool die = false;

    public ParticleSystem enemy_shoot;

    /// <summary>
    /// Cleared by f_Teleport so Update starts f_DestroyEnemys. f_DestroyEnemys sets it back to true
    /// straight away, so only one copy starts.
    /// </summary>
    bool teleporter = true;

    public GameObject teleport;

    public TextMesh text;

    public static bool create_access = true;

    public GameObject Vacuum_eff;

    public GameObject down;


    /// <summary>
    /// False until f_Teleport begins. Until then Update handles no input, damage or area effects
    /// for this bandit.
    /// </summary>
    bool action = false;

    /// <summary>
    /// Indexed by count_shot while it is below 3, so at least three sprites are needed.
    /// </summary>
    public List<Sprite> ml_skullSprite = new List<Sprite>();

    public GameObject luk_open;

    /// <summary>
    /// When true, the bandit ignores freeze effects and keeps taking its shots during them. The
    /// same holds for fire_imunitet and fire effects.
    /// </summary>
    bool froze_imunitet = false;

    bool fire_imunitet = false;

    /// <summary>
    /// Static, so it is shared by every bandit. f_fire clears it once a burn finishes, and each new
    /// bandit's Awake sets it back to true.
    /// </summary>
    public static bool make_froze = true;
    public static bool make_fire = true;

    float time;
    /// <summary>
    /// Closes the door sprite and hides luk_open, then starts the teleport-in. Finally it resets
    /// the door's drag animation.
    /// </summary>
    void Awake()
    {
        make_fire = true;
        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<SpriteRenderer>().enabled = true;
        luk_open.GetComponent<SpriteRenderer>().enabled = false;

       

        time = Time.time;
     

      

        // The coroutine runs up to its first yield right here, so teleporter is already false and
        // action already true when Awake returns.
        StartCoroutine(f_Teleport());

        
        enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", false);

    }

    /// <summary>
    /// The spot just below the door, set in f_Teleport. f_goStartPos moves back toward it.
    /// </summary>
    Vector3 start_position;

    public AudioSource press_s;
    public AudioSource teleport_s;
    public AudioSource shot_s;
    public AudioSource hatch_norm;
    public AudioSource vacuum;

    /// <summary>
    /// Called every frame. It handles the global loss, starts the life timer once, and then, while
    /// action is true, checks shot death, input, fire, freeze and damage. Last it refreshes the
    /// skull display.
    /// </summary>
    void Update()
    {
        if(C_GameController.lose == true)
        {
            
            // Destroy takes effect at the end of the frame, so the rest of Update still runs this
            // frame.
            Destroy(gameObject.transform.parent.gameObject);
        }
        if(teleporter == false)
        {
            StartCoroutine("f_DestroyEnemys");
        }

        if (action)
        {

            if (!bullet_imunitet)
            {
                // count_shot is incremented inside this branch, so the kill runs only on the frame
                // the two values first match.
                if (hp == count_shot)
                {

                    shot_s.Stop();

                    // This destroys the ParticleSystem component itself, not just stops it, so
                    // later calls that stop it find no live component.
                    Destroy(enemy_shoot);
                    gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                    gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    count_shot++;
                    die = true;
                    if (is_froze == false)
                    {
                        StartCoroutine(f_die());
                    }
                    else
                    {

                        f_Froze_Destroy();
                    }
                }
            }

            f_ActionController();

            // While an area fire is being generated, walking and the life timer are halted by
            // name. This works because both were started with string names.
            if (C_GameController.fire_around_generate)
            {
                if (!die)
                {
                    if (!fire_imunitet)
                    {
                        if (make_fire)
                        {
                            StopCoroutine("f_Move_Band");
                            StopCoroutine("f_DestroyEnemys");
                        }
                    }
                }
            }

            // Starts a named f_fire each frame the conditions hold. Only after a burn completes
            // does make_fire go false for all bandits.
            if (C_GameController.fire_around)
            {
                if (!die)
                {
                    if (!fire_imunitet)
                    {
                        if (make_fire)
                            StartCoroutine("f_fire");

                    }
                }
            }
            if (C_GameController.froze_around)
            {
                if (!die)
                {
                    if (!froze_imunitet)
                    {
                        // is_froze turns true inside f_Froze before its first yield, so this
                        // branch starts at most one freeze per bandit.
                        if (!is_froze)
                        {
                            froze_one = true;
                            make_froze = false;
                            StopCoroutine("f_Move_Band");
                            StopCoroutine("f_DestroyEnemys");
                            StartCoroutine(f_Froze());
                        }
                    }
                }
            }




            // Starts a new damage attempt every active frame. GetDamage and die keep this to about
            // one hit per KD window.
            StartCoroutine("health_manipulate");
        }

        // Example: with count_shot at 1, the skull shows ml_skullSprite[1] and the loop below
        // turns on ml_skullGO[0] and [1]. At 3 or more, every skull object is off and the sprite
        // is left unchanged.
        if (count_shot < 3)
        {
            mh_skull.sprite = ml_skullSprite[count_shot];
        }

        for(int i = 0; i < ml_skullGO.Count; i++)
        {
            if(i < 3 - count_shot)
            {
                ml_skullGO[i].SetActive(true);
            }
            else
            {

                ml_skullGO[i].SetActive(false);
            }
        }
    }

    public List<GameObject> ml_skullGO = new List<GameObject>();

    public SpriteRenderer mh_skull;

    /// <summary>
    /// Burns the bandit: after 2 s it is swapped for the skeleton, and after a random 1.5 to 6 s
    /// the skeleton plays "Die". One second later the door is freed and the root destroyed.
    /// </summary>
    IEnumerator f_fire()
    {


        StopCoroutine("f_DestroyEnemys");


        yield return new WaitForSeconds(2f);
        gameObject.transform.Find("bandit_norm").gameObject.SetActive(false);

        GameObject _sk = gameObject.transform.Find("skeleton").gameObject;

        _sk.SetActive(true);

        yield return new WaitForSeconds(Random.Range(1.5f, 6f));
        _sk.GetComponentInChildren<Animator>().Play("Die");


        yield return new WaitForSeconds(1f);
        // Static flag, so once any bandit finishes burning, Update no longer starts f_fire on any
        // bandit until a new bandit's Awake resets it.
        make_fire = false;
        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
        enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = false;
        Destroy(gameObject.transform.parent.gameObject);

    }



    /// <summary>
    /// Turns a vertical swipe over this bandit into an exit. An upward swipe of more than 30 pixels
    /// vacuums it (f_goUp), and a downward one drops it through the hatch (f_goDown). For a frozen
    /// bandit only the downward swipe applies, and it starts f_goDown_Froze.
    /// </summary>
    void f_ActionController()
    {
        
        
        if(Input.GetMouseButtonDown(0))
        {
            lastMousePos = Input.mousePosition;
            touchDelta = Vector3.zero;
            
            

            // A 2D raycast with zero direction returns the collider that contains the touched
            // world point.
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        }

      

        if (Input.GetMouseButtonUp(0) && !is_froze)
        {
            newMousePos = Input.mousePosition;
            touchDelta = newMousePos - lastMousePos;
          
            if (hit.collider != null)
            {
                // touchDelta is in screen pixels with y growing upward, so a value above 30 is an
                // upward swipe.
                if (touchDelta.y > 30)
                {
                    

                    // The scale limit matches the first phase of f_Move_Band, so vacuum and press
                    // only work while the bandit is still approaching. The single & is a plain
                    // boolean AND of the scale test and the negated freeze flag.
                    if (gameObject.transform.localScale.x < 1.23f &! C_GameController.froze_around_generate)
                    {
                        if (C_GameController.m_pumpReady)
                        {
                            if (hit.collider.gameObject.tag == "enemy_simple")
                            {
                                if (hit.collider.gameObject.GetComponent<C_SimpleBandit>().id == id)
                                {
                                    // Consumes the shared pump charge so that one swipe removes
                                    // only one bandit.
                                    C_GameController.m_pumpReady = false;
                                    shot_s.Stop();
                                    enemy_shoot.Stop();
                                    gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                                    gameObject.GetComponent<BoxCollider2D>().enabled = false;
                                    die = true;
                                    StartCoroutine(f_goUp());
                                }
                            }
                        }
                    }
                }
                // A drop below −30 pixels is a downward swipe. It spends the press charge instead
                // of the pump charge.
                if (touchDelta.y < -30)
                {
                    if (gameObject.transform.localScale.x < 1.23f &! C_GameController.froze_around_generate)
                    {
                        if (C_GameController.m_pressReady)
                        {
                            if (hit.collider.gameObject.tag == "enemy_simple")
                            {
                                if (hit.collider.gameObject.GetComponent<C_SimpleBandit>().id == id)
                                {
                                    C_GameController.m_pressReady = false;
                                    shot_s.Stop();
                                    enemy_shoot.Stop();
                                    die = true;
                                    gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                                    gameObject.GetComponent<BoxCollider2D>().enabled = false;
                                    StartCoroutine(f_goDown());
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0) && is_froze)
        {
            // Frozen branch: it needs neither the scale limit nor a press charge, and it does not
            // mark the bandit dead.
            newMousePos = Input.mousePosition;
            touchDelta = newMousePos - lastMousePos;

            if (hit.collider != null)
            {
                if (touchDelta.y < -30)
                {
                    if (hit.collider.gameObject.tag == "enemy_simple")
                    {
                        if (hit.collider.gameObject.GetComponent<C_SimpleBandit>().id == id)
                        {
                            
                            StartCoroutine(f_goDown_Froze());
                        }
                    }
                }
            }
        }



    }

    /// <summary>
    /// Plays the freeze burst at the root's position and frees both door flags, then destroys the
    /// root at once, with no death animation.
    /// </summary>
    void f_Froze_Destroy()
    {
        freeze.transform.position = gameObject.transform.parent.transform.position;
        freeze.Play();

        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
        enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = false;

        Destroy(gameObject.transform.parent.gameObject);
    }

    /// <summary>
    /// Approach in two phases, each pausing while C_GameController.instance.m_pauseNow is set.
    /// Phase one walks toward y = −0.25 while growing until scale 1.23, and stops early on a freeze
    /// effect or death. Phase two keeps growing toward scale 2 while moving to y = −1.
    /// </summary>
    IEnumerator f_Move_Band()
    {
        yield return new WaitForSeconds(1f);
        gameObject.GetComponent<Animator>().enabled = false;

        SpriteRenderer[] _sprRend = GetComponentsInChildren<SpriteRenderer>();
        for(int i = 0; i < _sprRend.Length; i++)
        {
            _sprRend[i].sortingLayerName = "powerups";
        }

        SpriteDeformerAnimation[] _sprDeformer = GetComponentsInChildren<SpriteDeformerAnimation>();
        for (int i = 0; i < _sprDeformer.Length; i++)
        {
            _sprDeformer[i].renderer.sortingLayerName = "powerups";
        }

        Animator _anim = gameObject.transform.Find("bandit_norm").GetComponent<Animator>();

        _anim.Play("bandit_walk");

        // The target keeps the current x and z, so the distance is just the gap to y = −0.25.
        while (gameObject.transform.localScale.x < 1.23f && C_GameController.froze_around_generate == false && !die && Vector3.Distance(gameObject.transform.position, new Vector3(gameObject.transform.position.x, -0.25f, gameObject.transform.position.z)) > 0.05f)
        {
            while(C_GameController.instance.m_pauseNow)
            {
                yield return null;
            }
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(gameObject.transform.position.x, -0.25f, gameObject.transform.position.z), 0.1f * Time.deltaTime);
            // Growth is 0.002 per frame, so it depends on frame rate. For example, growing from
            // scale 1.0 to 1.23 takes 115 frames.
            gameObject.transform.localScale += new Vector3(0.002f, 0.002f, 0);
     
            yield return null;
        }

         


        // Past the approach limit, the bandit moves to z = −5 and onto the foreground layers so it
        // draws above the scene.
        if(gameObject.transform.localScale.x > 1.22f)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -5);
            gameObject.transform.Find("bandit_norm").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
            gameObject.transform.Find("bandit_norm").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 2;

            gameObject.transform.Find("mark").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "powerups";
            gameObject.transform.Find("mark").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
        }

        while (!die && gameObject.transform.localScale.x < 2.0f)
        {
             while(C_GameController.instance.m_pauseNow)
            {
                yield return null;
            }
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(gameObject.transform.position.x, -1f, gameObject.transform.position.z), 0.1f * Time.deltaTime);
            gameObject.transform.localScale += new Vector3(0.002f, 0.002f, 0);

            yield return null;
        }
    }

    bool run = false;
   
    /// <summary>
    /// Starts the named f_Move_Band so it can be stopped by name, then waits life_time seconds. If
    /// the bandit is still alive it runs off: cash goes to 0, run and die are set, and the root is
    /// destroyed 3 s later.
    /// </summary>
    public IEnumerator f_DestroyEnemys()
    {
        // Set before the first yield so that Update's per-frame start call does nothing after the
        // first time.
        teleporter = true;
        StartCoroutine("f_Move_Band");
        yield return new WaitForSeconds(life_time);

        if (!die)
        {
            gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            // A bandit that escapes wipes C_GameController.cash and refreshes the shown text.
            C_GameController.cash = 0;
            text.text = C_GameController.cash.ToString();
            run = true;

            // Door 0 always runs left and door 2 always runs right. Any other door, or a frozen
            // bandit, picks a side at random.
            if (!is_froze && number_door == 0)
            {
                gameObject.GetComponent<Animator>().enabled = true;

                gameObject.transform.Find("run").transform.Find("run1").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
                gameObject.transform.Find("run").transform.Find("run1").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
                gameObject.transform.Find("run").transform.Find("run2").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
                gameObject.transform.Find("run").transform.Find("run2").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
                gameObject.transform.Find("run").transform.Find("run3").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
                gameObject.transform.Find("run").transform.Find("run3").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;

                gameObject.GetComponent<Animator>().SetBool("run_l", true);

                die = true;
                yield return new WaitForSeconds(3f);
                enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                Destroy(gameObject.transform.parent.gameObject);

            }
            else if (!is_froze && number_door == 2)
            {
                gameObject.GetComponent<Animator>().enabled = true;
                gameObject.transform.Find("run").transform.Find("run1").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
                gameObject.transform.Find("run").transform.Find("run1").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
                gameObject.transform.Find("run").transform.Find("run2").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
                gameObject.transform.Find("run").transform.Find("run2").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
                gameObject.transform.Find("run").transform.Find("run3").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
                gameObject.transform.Find("run").transform.Find("run3").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;

                gameObject.GetComponent<Animator>().SetBool("run_r", true);

                die = true;
                yield return new WaitForSeconds(3f);
                enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                Destroy(gameObject.transform.parent.gameObject);
            }
            else
            {
                // The integer Random.Range excludes its maximum, so r is 0 or 1.
                int r = Random.Range(0, 2);
                if (r == 0)
                {
                    gameObject.GetComponent<Animator>().enabled = true;
                    gameObject.transform.Find("run").transform.Find("run1").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
                    gameObject.transform.Find("run").transform.Find("run1").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
                    gameObject.transform.Find("run").transform.Find("run2").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
                    gameObject.transform.Find("run").transform.Find("run2").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
                    gameObject.transform.Find("run").transform.Find("run3").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
                    gameObject.transform.Find("run").transform.Find("run3").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;

                    gameObject.GetComponent<Animator>().SetBool("run_l", true);

                    die = true;
                    yield return new WaitForSeconds(3f);
                    enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                    Destroy(gameObject.transform.parent.gameObject);

                }
                else if (r == 1)
                {
                    gameObject.GetComponent<Animator>().enabled = true;

                    gameObject.transform.Find("run").transform.Find("run1").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
                    gameObject.transform.Find("run").transform.Find("run1").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
                    gameObject.transform.Find("run").transform.Find("run2").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
                    gameObject.transform.Find("run").transform.Find("run2").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
                    gameObject.transform.Find("run").transform.Find("run3").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "foreground";
                    gameObject.transform.Find("run").transform.Find("run3").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;

                    gameObject.GetComponent<Animator>().SetBool("run_r", true);

                    die = true;
                    yield return new WaitForSeconds(3f);
                    enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                    Destroy(gameObject.transform.parent.gameObject);
                }
            }
        }

        

    }

    /// <summary>
    /// Shows the open door sprite for one second, then the closed one again. It does not remove the
    /// bandit.
    /// </summary>
    IEnumerator f_goDown_Froze()
    {
        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<SpriteRenderer>().enabled = false;
        enter_doors[number_door].transform.Find("gar_door_open").GetComponent<SpriteRenderer>().enabled = true;

        yield return new WaitForSeconds(1f);

        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<SpriteRenderer>().enabled = true;
        enter_doors[number_door].transform.Find("gar_door_open").GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Drop through the hatch: the door opens, the bandit turns into the common_garbage object and
    /// plays "bandit_down", and the door closes. The press is then triggered and the root
    /// destroyed, about 1.5 s in all.
    /// </summary>
    public IEnumerator f_goDown()
    {
        hatch_norm.Play();
        gameObject.transform.Find("bandit_norm").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "stuf";
        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<Animator>().SetBool("open", true);
        enemy_shoot.Stop();
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<Animator>().enabled = true;

        
        gameObject.transform.Find("bandit_norm").gameObject.SetActive(false);
        gameObject.transform.Find("common_garbage").gameObject.SetActive(true);

        GetComponent<Animator>().Play("bandit_down");

        yield return new WaitForSeconds(0.5f);

        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<Animator>().SetBool("open", false);

        yield return new WaitForSeconds(0.5f);
        // The press sound and animation start only if the press is not already pressing.
        if(press.GetComponent<Animator>().GetBool("press") == false)
        {
            press_s.Play();
            press.GetComponent<Animator>().SetBool("press", true);
        }

        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;

        Destroy(gameObject.transform.parent.gameObject);

      

    }


    


    /// <summary>
    /// Walks back toward start_position while shrinking by 0.002 per frame, and stops on death or
    /// on arrival.
    /// </summary>
    public IEnumerator f_goStartPos()
    {
        while (!die && Vector3.Distance(gameObject.transform.position, start_position) > 0.05f)
        {
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, start_position, 0.1f * Time.deltaTime);
            gameObject.transform.localScale -= new Vector3(0.002f, 0.002f, 0);
            print("1");
            yield return null;
        }
    }
    /// <summary>
    /// Vacuums the bandit away. The door's drag animation pulses for 0.2 s, "bandit_up" plays, and
    /// the Vacuum_eff bool matching the door is held true for 3 s before the door is freed and the
    /// root destroyed.
    /// </summary>
    public IEnumerator f_goUp()
    {

        vacuum.Play();

        // All four vacuum bools are cleared first so that only the one chosen below is active.
        Vacuum_eff.GetComponent<Animator>().SetBool("vacuum", false);
        Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_r", false);
        Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_l", false);
        Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_l", false);
        SpriteRenderer[] _sprRend = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < _sprRend.Length; i++)
        {
            _sprRend[i].sortingLayerName = "Simple_bandit";
        }

        SpriteDeformerAnimation[] _sprDeformer = GetComponentsInChildren<SpriteDeformerAnimation>();
        for (int i = 0; i < _sprDeformer.Length; i++)
        {
            _sprDeformer[i].renderer.sortingLayerName = "Simple_bandit";
        }

        // Setting run stops health_manipulate from firing while the vacuum plays out.
        run = true;

        if (number_door == 0)
        {
            gameObject.transform.Find("bandit_norm").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "stuf";
            enemy_shoot.Stop();
            
            enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", true);
            yield return new WaitForSeconds(0.2f);
            enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", false);
            

            die = true;

            GetComponent<Animator>().enabled = true;
            gameObject.GetComponent<Animator>().Play("bandit_up");
            Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_l", true);


            yield return new WaitForSeconds(3f);


            Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_l", false);
            enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
            Destroy(gameObject.transform.parent.gameObject);

        }
        else if (number_door == 1)
        {
            // Door 1 picks the left or right centre vacuum at random, with 0.5 s of extra waits
            // before "bandit_up" plays.
            int r = Random.Range(0, 2);
            if (r == 0)
            {
                gameObject.transform.Find("bandit_norm").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "stuf";
                yield return new WaitForSeconds(0.2f);
                enemy_shoot.Stop();

                
                enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", true);
                yield return new WaitForSeconds(0.2f);
                enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", false);

                die = true;

                GetComponent<Animator>().enabled = true;
                yield return new WaitForSeconds(0.3f);
                gameObject.GetComponent<Animator>().Play("bandit_up");
                     
                Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_l",false);
                Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_l", true);

                yield return new WaitForSeconds(3f);
                            
                Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_l", false);
                enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                Destroy(gameObject.transform.parent.gameObject);
            }
            else
            {
                gameObject.transform.Find("bandit_norm").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "stuf";
                yield return new WaitForSeconds(0.2f);
                enemy_shoot.Stop();

                enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", true);
                yield return new WaitForSeconds(0.2f);
                enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", false);

                die = true;

                GetComponent<Animator>().enabled = true;
                yield return new WaitForSeconds(0.3f);
                gameObject.GetComponent<Animator>().Play("bandit_up");

                Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_r", false);
                Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_r", true);

                yield return new WaitForSeconds(3f);



                Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_r", false);
                enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                Destroy(gameObject.transform.parent.gameObject);
            }
        }
        // This is a separate if rather than an else branch. number_door does not change, so only
        // one branch runs. For door numbers above 2, no vacuum plays and the root is not destroyed
        // here.
        if(number_door == 2)
        {

            gameObject.transform.Find("bandit_norm").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "stuf";
            enemy_shoot.Stop();
            enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", true);
            yield return new WaitForSeconds(0.2f);
            enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", false);

            die = true;
            GetComponent<Animator>().enabled = true;
            gameObject.GetComponent<Animator>().Play("bandit_up");

            Vacuum_eff.GetComponent<Animator>().SetBool("vacuum", false);
            Vacuum_eff.GetComponent<Animator>().SetBool("vacuum", true);

            yield return new WaitForSeconds(3f);



            Vacuum_eff.GetComponent<Animator>().SetBool("vacuum", false);
            enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
            Destroy(gameObject.transform.parent.gameObject);
        }

    }

    /// <summary>
    /// Freezes the bandit. After 1 s it plays "common_freeze", marks the door isBusy_froze, and
    /// stores the freeze effect and this root on the door. Five seconds after that it clears the
    /// door's isBusy.
    /// </summary>
    IEnumerator f_Froze()
    {
        // Set before any yield, so Update sees the bandit as frozen in the same frame and does not
        // start a second freeze.
        is_froze = true;

        yield return new WaitForSeconds(1f);
        gameObject.transform.Find("bandit_norm").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "stuf";
        gameObject.transform.Find("bandit_norm").gameObject.GetComponent<Animator>().Play("common_freeze");
        enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = true;
        freeze.transform.position = gameObject.transform.parent.position;

        enter_doors[number_door].GetComponent<C_Door>().freeze = freeze;
        enter_doors[number_door].GetComponent<C_Door>().gmo = gameObject.transform.parent.gameObject;

        yield return new WaitForSeconds(5);
        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
    }
    /// <summary>
    /// One shot attempt. It runs only while the bandit is alive and not running, and either no area
    /// effect is being generated or the bandit is immune. It waits KD, re-checks death and area
    /// effects, then hits the health bar.
    /// </summary>
    IEnumerator health_manipulate()
    {
        // && binds tighter than ||, so this reads: alive and no area effect, or alive and immune
        // to freeze, or alive and immune to fire.
        if (C_GameController.froze_around_generate == false && !C_GameController.fire_around_generate && !die || !die && froze_imunitet == true || !die && fire_imunitet == true)
        {

            if (run == false)
            {
                yield return new WaitForSeconds(KD);


               


                // An area effect that began during the wait cancels the shot unless the bandit is
                // immune.
                if(C_GameController.fire_around_generate && !fire_imunitet && !froze_imunitet ||
                    C_GameController.froze_around_generate && !fire_imunitet && !froze_imunitet)
                {
                    yield break;
                }

                if(die == true)
                {
                    yield break;
                }

                // Example: with the bar at 1.0 and damage 0.3, hits leave 0.7, 0.4 and 0.1. The
                // next shot finds 0.3 ≥ 0.1 and empties the bar to zero.
                if (health.transform.localScale.x > damage && GetDamage && die == false && !is_froze)
                {
                    GetDamage = false;
                    shot_s.Play();
                    enemy_shoot.Play();
                    C_Blood.yushka = true;
                    health.transform.localScale -= new Vector3(damage, 0, 0);
                    yield return new WaitForSeconds(KD);
                    GetDamage = true;
                    
                }
                else if(damage >= health.transform.localScale.x && GetDamage && die == false && !is_froze)
                {
                    shot_s.Play();
                    enemy_shoot.Play();
                    C_Blood.yushka = true;
                    // The finishing shot sets the whole scale to zero and does not touch
                    // GetDamage.
                    health.transform.localScale = new Vector3(0, 0, 0);
                }
                
            }
        }
        
    }

    /// <summary>
    /// Slides down 8 units at 15 units per second, then puts it back at its starting position.
    /// </summary>
    IEnumerator f_DownGo()
    {
        Vector3 v = down.transform.position;
        float y = down.transform.position.y - 8;

        while (Vector3.Distance(down.transform.position, new Vector3(down.transform.position.x, y, down.transform.position.z)) > 0.05f)
        {
            down.transform.position = Vector3.MoveTowards(down.transform.position, new Vector3(down.transform.position.x, y, down.transform.position.z), 15 * Time.deltaTime);

            yield return null;
        }
        // MoveTowards lands exactly on the target, so this restores the start point once the slide
        // ends.
        if (Vector3.Distance(down.transform.position, new Vector3(down.transform.position.x, y, down.transform.position.z)) < 0.05f)
        {
            down.transform.position = v; 
        }


    }

    bool froze_one = false;
    /// <summary>
    /// Shot death. It halts damage and shooting, hides the bandit, and shows die_view 0.66 below it
    /// while "common_dead" plays. After 0.5 s it frees the door, fades every sprite out, and
    /// destroys the root.
    /// </summary>
    IEnumerator f_die()
    {
        
        // Stopping by name works here because Update starts health_manipulate with its string
        // name.
        StopCoroutine("health_manipulate");
        enemy_shoot.Stop();
        gameObject.transform.GetComponent<Animator>().enabled = false;
        gameObject.transform.Find("bandit_norm").gameObject.SetActive(false);
        gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        die_view.SetActive(true);
        gameObject.transform.GetComponent<Animator>().enabled = true;
        gameObject.transform.GetComponent<Animator>().Play("common_dead");

        die_view.transform.position = new Vector3(transform.position.x, transform.position.y - 0.66f, transform.position.z);
        yield return new WaitForSeconds(0.5f);

        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
        SpriteRenderer[] _sprRend = GetComponentsInChildren<SpriteRenderer>();
        // Fifty steps of −0.02 alpha take full opacity to zero. Each 0.0005 s wait is shorter than
        // a frame, so each step takes about one frame.
        for (int j = 50; j > 0; j--)
        {
            for (int i = 0; i < _sprRend.Length; i++)
            {
                _sprRend[i].color -= new Color(0, 0, 0, 0.02f);
            }

            yield return new WaitForSeconds(0.0005f);
        }
        Destroy(gameObject.transform.parent.gameObject);
    }
    /// <summary>
    /// Teleport-in. A copy of the teleport effect is spawned 1.46 above the door, and the root is
    /// placed 0.6 below it. The bandit is marked active and its sprites fade in from zero. The
    /// effect is destroyed one second after the fade.
    /// </summary>
    IEnumerator f_Teleport()
    {
        teleport_s.Play();
        GameObject _teleport = Instantiate(teleport,Vector3.zero, teleport.transform.rotation) as GameObject;
        _teleport.SetActive(true);
        _teleport.transform.position = enter_doors[number_door].transform.position;

        _teleport.transform.position = new Vector3 (_teleport.transform.position.x, _teleport.transform.position.y + 1.46f, _teleport.transform.position.z);
        gameObject.transform.parent.transform.position = new Vector3(enter_doors[number_door].transform.position.x, enter_doors[number_door].transform.position.y - 0.6f, enter_doors[number_door].transform.position.z);

        // The same point as the root's new position, kept for f_goStartPos.
        start_position = new Vector3(enter_doors[number_door].transform.position.x, enter_doors[number_door].transform.position.y - 0.6f, enter_doors[number_door].transform.position.z);
         

       
        // These run before the first yield, so they take effect during Awake. Update then starts
        // f_DestroyEnemys on its first frame.
        teleporter = false;
        action = true;

        SpriteRenderer[] _sprRend = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < _sprRend.Length; i++)
        {

            // Every sprite starts fully transparent so the loop below can fade it in.
            _sprRend[i].color = new Color(_sprRend[i].color.r, _sprRend[i].color.g, _sprRend[i].color.b, 0f);
        }

        // Fifty steps of +0.02 alpha go from 0 to 1 over about fifty frames.
        for (int j = 50; j > 0; j--)
        {
            for (int i = 0; i < _sprRend.Length; i++)
            {
                _sprRend[i].color += new Color(0, 0, 0, 0.02f);
            }

            yield return new WaitForSeconds(0.0005f);
        }

        // Lowers the alpha of each skull's first child by 0.443 after the fade-in.
        for(int i = 0; i < ml_skullGO.Count; i ++)
        {
            ml_skullGO[i].transform.GetChild(0).GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.443f);
        }


        yield return new WaitForSeconds(1f);
        _teleport.SetActive(false);
        Destroy(_teleport);
    }
}
