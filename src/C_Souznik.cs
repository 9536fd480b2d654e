/*
 * Drives one prisoner character standing at a garage door. Awake starts f_Teleport, which fades it
 * in and sets teleporter and action; Update then starts the f_DestroyEnemys timer once and reads
 * swipes every frame. A sideways swipe on it ends the timer early and pays a random cash bonus. An
 * upward swipe (pump ready) vacuums it away and a downward swipe (press ready) drops it through
 * the hatch; these count a wrong kill, as do reaching hp shots, burning or being shattered while
 * frozen. The shared flags die, is_froze, svipe and moneyGet decide which ending runs; most
 * endings clear C_Door.isBusy and destroy the parent object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C_Souznik : MonoBehaviour
{

    /// <summary>
    /// Door objects indexed by number_door; each must have children "gar_door_closed" and
    /// "gar_door_open", a C_Door component, and an Animator on child 0.
    /// </summary>
    public List<GameObject> enter_doors;
    /// <summary>
    /// Branches below treat 0 as the left door and 2 as the right door; f_goUp also handles 1, and
    /// f_DestroyEnemys and f_MoneyCome send other values to a random left or right run.
    /// </summary>
    public int number_door;

    //COUNTER hp
    public int count_shot;

    /// <summary>
    /// Raycast from the pointer press, kept until release so the swipe is judged against the object
    /// touched at the start.
    /// </summary>
    public bool bullet_imunitet;

    private RaycastHit2D hit;

    /// <summary>
    /// Pointer positions are in screen pixels, so the 30 threshold used in f_ActionController is a
    /// pixel distance.
    /// </summary>
    private Vector3 lastMousePos;
    private Vector3 touchDelta;
    private Vector3 newMousePos;

    /// <summary>
    /// Shared with the door through f_Froze, and played at the parent's position when a frozen
    /// prisoner is shot to hp.
    /// </summary>
    public ParticleSystem freeze;
    //Бул заморозки
    bool is_froze;

    public static int count;

    /// <summary>
    /// Seconds counted down by f_DestroyEnemys in 0.01 steps; a sideways swipe sets it to 0 so the
    /// wait ends on the next check.
    /// </summary>
    public float respawn_time = 1;
    public float life_time = 2;
    /// <summary>
    /// Compared against the C_Souznik on the hit collider so that, although every instance runs the
    /// same input code on a click, only the one under the pointer reacts.
    /// </summary>
    public int id;
    public int local_id;

    //Параметры для недобитых
    public int hp = 1;
    public GameObject press;
    public GameObject die_view;

    /// <summary>
    /// Three markers filled in order by f_WrongKillAction; the list needs at least three entries
    /// once the first two are active.
    /// </summary>
    public List<GameObject> wrong_kill = new List<GameObject>();

    /// <summary>
    /// Set by every ending path; Update then skips the fire and freeze triggers, and
    /// f_DestroyEnemys skips the money payout.
    /// </summary>
    public bool die;
    public GameObject teleport;
    public GameObject money;
    public GameObject money_counter;


    public TextMesh text;

    public GameObject Vacuum_eff;
    public GameObject down;
    /// <summary>
    /// Set by f_Teleport; until then Update ignores shots, input, fire and freeze.
    /// </summary>
    bool action;
    private float smoofing_money = 12;
    public GameObject luk_open;

    /// <summary>
    /// Set by f_Bonus once a swipe payout starts, so a later timer expiry cannot pay again.
    /// </summary>
    bool moneyGet;

    bool run;


    public AudioSource press_s;
    public AudioSource teleport_s;
    public AudioSource hatch_norm;
    public AudioSource vacuum;
    public AudioSource wrong_shot;
    public AudioSource money_s;

    /// <summary>
    /// Makes the freeze trigger in Update fire only once, although froze_around may stay set for
    /// many frames.
    /// </summary>
    private bool froze_one;
    /// <summary>
    /// Starts true so Update does not start the timer before f_Teleport runs; f_Teleport clears it
    /// and f_DestroyEnemys sets it back on entry, so the timer is started exactly once.
    /// </summary>
    private bool teleporter = true;
    /// <summary>
    /// Set only by a sideways swipe; it makes f_Bonus show the green reward and pay cash, and stops
    /// f_DestroyEnemys and f_MoneyCome from destroying the object themselves.
    /// </summary>
    private bool svipe = false;

    public GameObject m_arrowTutor;//попапчик обучения - поставить бандита по середине

    public static bool create_access = true;

    void Awake()
    {
        // Forces the door to its closed look on spawn, in case a previous prisoner left it open.
        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<SpriteRenderer>().enabled = true;
        enter_doors[number_door].transform.Find("gar_door_open").GetComponent<SpriteRenderer>().enabled = false;

        // Runs synchronously up to its first yield, so the prisoner is already placed at the door
        // and action is true before the first Update.
        StartCoroutine(f_Teleport());

        enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", false);
        gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("down_c", false);

    }

    void Update()
    {
        if (C_GameController.lose)
        {
            // Destroy is deferred to the end of the frame, so the rest of Update still runs this
            // frame.
            Destroy(gameObject.transform.parent.gameObject);
        }

        if (!teleporter)
        {
            // Started by name so that f_fire, f_goDown, f_goUp and the freeze branch below can
            // stop it with StopCoroutine("f_DestroyEnemys"). A coroutine started through the
            // IEnumerator overload cannot be stopped by name.
            StartCoroutine("f_DestroyEnemys");
        }

        if (action)
        {
            // count_shot is raised elsewhere as shots land; the increment below pushes it past hp
            // so this block runs once. Example: hp 1, count_shot goes 0 to 1, the block runs and
            // count_shot becomes 2.
            if (hp == count_shot)
            {
                gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                ++count_shot;

                // A frozen prisoner shatters at once; otherwise it plays the death view through
                // f_die.
                if (is_froze)
                {
                    f_Froze_Destroy();
                }
                else
                {
                    f_WrongKillAction();
                    die = true;
                    StartCoroutine(f_die());
                }

            }

            f_ActionController();

            // Checked every frame while the flag is set; die keeps f_fire to one copy, so the burn
            // counts one wrong kill.
            if (C_GameController.fire_around && !die)
            {
                die = true;
                StartCoroutine("f_fire");
            }

            if (C_GameController.froze_around && !froze_one && !die)
            {
                froze_one = true;
                // The frozen prisoner must not run off or pay out when its timer ends.
                StopCoroutine("f_DestroyEnemys");
                StartCoroutine(f_Froze());
            }
        }

    }


    IEnumerator f_fire()
    {
        StopCoroutine("f_DestroyEnemys");
        StopCoroutine("f_MoneyCome");


        // Gives two seconds before the normal view is swapped for the skeleton, then a random 1.5
        // to 6 second wait staggers the deaths of several prisoners.
        yield return new WaitForSeconds(2f);

        gameObject.transform.Find("common_norm").gameObject.SetActive(false);
        GameObject _sk = gameObject.transform.Find("skeleton").gameObject;
        _sk.SetActive(true);
        yield return new WaitForSeconds(Random.Range(1.5f, 6f));
        _sk.GetComponentInChildren<Animator>().Play("Die");

        yield return new WaitForSeconds(1f);
        f_WrongKillAction();
        // Both door flags are cleared, since the burn can hit a prisoner that is already frozen.
        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
        enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = false;

        Destroy(gameObject.transform.parent.gameObject);
    }

    void f_Froze_Destroy()
    {
        // The freeze effect is moved to the prisoner before playing, because the particle system
        // is shared with the door.
        freeze.transform.position = gameObject.transform.parent.transform.position;
        freeze.Play();
        f_WrongKillAction();
        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
        enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = false;
        Destroy(gameObject.transform.parent.gameObject);
    }


    void f_ActionController()
    {
        // A zero-direction raycast from the world point returns the collider under the pointer, if
        // any.
        if (Input.GetMouseButtonDown(0))
        {

            lastMousePos = Input.mousePosition;

            touchDelta = Vector3.zero;

            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        }

        // Only when not frozen; the else branch handles a frozen prisoner, which reacts only to a
        // downward swipe.
        if (Input.GetMouseButtonUp(0) && !is_froze)
        {
            newMousePos = Input.mousePosition;
            touchDelta = newMousePos - lastMousePos;

            if (hit.collider != null)
            {
                // Horizontal movement is tested first, so a drag of (40, 100) pixels counts as
                // sideways, not upward; a drag of (10, 100) goes on to the upward test.
                if (touchDelta.x > 30f || touchDelta.x < -30f)
                {
                    // While froze_around_generate is set, no swipe on an unfrozen prisoner has any
                    // effect.
                    if (!C_GameController.froze_around_generate)
                    {
                        if (hit.collider.gameObject.tag == "souznik")
                        {
                            if (hit.collider.gameObject.GetComponent<C_Souznik>().id == id)
                            {
                                life_time = 0f;
                                svipe = true;
                                StartCoroutine("f_HideArrowTutor");

                                // Only the sideways swipe removes "souznik" from ml_firstMob; the
                                // upward and downward swipes start f_Camera but leave the entry in
                                // place.
                                if (C_GameController.instance.ml_firstMob.Contains("souznik"))
                                {
                                    C_GameController.instance.ml_firstMob.Remove("souznik");
                                    StartCoroutine("f_Camera");
                                }
                            }
                        }
                    }
                }
                else if (touchDelta.y > 30f && !C_GameController.froze_around_generate && C_GameController.m_pumpReady)
                {
                    if (hit.collider.gameObject.tag == "souznik")
                    {
                        if (hit.collider.gameObject.GetComponent<C_Souznik>().id == id)
                        {
                            // Consumes the pump charge so only one prisoner can be vacuumed per
                            // charge.
                            C_GameController.m_pumpReady = false;
                            die = true;

                            // Colliders are turned off at once so further raycasts and shots pass
                            // through during the three-second vacuum animation.
                            gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                            gameObject.GetComponent<BoxCollider2D>().enabled = false;
                            StartCoroutine(f_goUp());

                            StartCoroutine("f_HideArrowTutor");

                            if (C_GameController.instance.ml_firstMob.Contains("souznik"))
                            {
                                StartCoroutine("f_Camera");
                            }
                        }
                    }

                }
                else if (touchDelta.y < -30f && !C_GameController.froze_around_generate && C_GameController.m_pressReady)
                {
                    if (hit.collider.gameObject.tag == "souznik")
                    {
                        if (hit.collider.gameObject.GetComponent<C_Souznik>().id == id)
                        {
                            // Consumes the press charge in the same way as the pump branch above.
                            C_GameController.m_pressReady = false;
                            die = true;
                            gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                            gameObject.GetComponent<BoxCollider2D>().enabled = false;

                            StartCoroutine(f_goDown());

                            StartCoroutine("f_HideArrowTutor");

                            if (C_GameController.instance.ml_firstMob.Contains("souznik"))
                            {
                                StartCoroutine("f_Camera");
                            }
                        }
                    }
                }
            }

        }
        else if (Input.GetMouseButtonUp(0) && is_froze)
        {
            newMousePos = Input.mousePosition;
            touchDelta = newMousePos - lastMousePos;

            if (hit.collider != null)
            {
                if (touchDelta.y < -30f)
                {
                    if (hit.collider.gameObject.tag == "souznik")
                    {
                        if (hit.collider.gameObject.GetComponent<C_Souznik>().id == id)
                        {
                            // A frozen prisoner only gets a one-second door flash; its state and
                            // flags do not change.
                            StartCoroutine(f_goDown_Froze());
                        }
                    }
                }
            }
        }
    }

    IEnumerator f_Camera()
    {
        // Waits one frame before asking the controller to run f_PistolEnable three seconds later.
        yield return null;
        C_GameController.instance.Invoke("f_PistolEnable", 3f);
    }

    IEnumerator f_HideArrowTutor()
    {
        if (m_arrowTutor != null)
        {
            var _sprRend = m_arrowTutor.GetComponentsInChildren<SpriteRenderer>();
            // 50 frames each lowering alpha by 0.02 take a fully opaque arrow to zero before it is
            // destroyed.
            int i = 50;
            while (i > 0)
            {
                for (int i2 = 0; i2 < _sprRend.Length; i2++)
                {
                    _sprRend[i2].color -= new Color(0, 0, 0, 0.02f);
                }
                yield return null;
                --i;
            }
            Destroy(m_arrowTutor);
        }
    }

    public IEnumerator f_DestroyEnemys()
    {
        // Clearing the start condition in Update here stops Update from starting another copy on
        // the next frame.
        teleporter = true;

        while (life_time > 0)
        {
            // With the default life_time of 2 this is about 200 steps; the real wait also depends
            // on frame time, since each wait lasts at least one frame.
            life_time -= 0.01f;
            yield return new WaitForSeconds(0.01f);
        }

        // Still active and not yet paid: go to the payout, which for an unswiped prisoner shows
        // the red number and runs off, and for a swiped one pays cash.
        if (!die && !is_froze && !moneyGet)
        {
            if (svipe)
            {
                money.SetActive(true);
            }
            StartCoroutine("f_MoneyCome");
            yield break;
        }
        #region Destroy
        else if (!is_froze && number_door == 0)
        {
            gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("run_c_l", true);
            die = true;
            yield return new WaitForSeconds(1f);

            // After a swipe, f_Bonus clears the door and destroys the object, so this path leaves
            // them to it.
            if (!svipe)
            {
                enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                Destroy(gameObject.transform.parent.gameObject);
            }
        }
        else if (!is_froze && number_door == 2)
        {
            gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("run_c_r", true);
            die = true;
            yield return new WaitForSeconds(1f);

            if (!svipe)
            {
                enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                Destroy(gameObject.transform.parent.gameObject);
            }
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so r is 0 or 1: a coin flip between
            // running left and right.
            int r = Random.Range(0, 2);
            if (r == 0)
            {
                gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("run_c_l", true);
                die = true;
                yield return new WaitForSeconds(1f);

                if (!svipe)
                {
                    enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                    Destroy(gameObject.transform.parent.gameObject);
                }
            }

            else if (r == 1)
            {
                gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("run_c_r", true);
                die = true;
                yield return new WaitForSeconds(1f);

                if (!svipe)
                {
                    enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                    Destroy(gameObject.transform.parent.gameObject);
                }
            }
        }
        #endregion
    }

    IEnumerator f_goDown_Froze()
    {
        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<SpriteRenderer>().enabled = false;
        enter_doors[number_door].transform.Find("gar_door_open").GetComponent<SpriteRenderer>().enabled = true;
        yield return new WaitForSeconds(1f);
        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<SpriteRenderer>().enabled = true;
        enter_doors[number_door].transform.Find("gar_door_open").GetComponent<SpriteRenderer>().enabled = false;
    }

    public IEnumerator f_goDown()
    {
        // Stops the payout and the timer so neither can reach its own ending while the hatch
        // sequence runs.
        StopCoroutine("f_MoneyCome");
        StopCoroutine("f_DestroyEnemys");

        hatch_norm.Play();
        // The whole drop takes about one second: 0.5 seconds for the hatch to open, a swap to the
        // garbage view, then 0.5 seconds more before the press runs.
        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<Animator>().SetBool("open", true);
        yield return new WaitForSeconds(0.5f);
        gameObject.transform.Find("common_norm").gameObject.SetActive(false);
        gameObject.transform.Find("common_garbage").gameObject.SetActive(true);
        gameObject.GetComponent<Animator>().Play("bandit_down");
        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<Animator>().SetBool("open", false);
        yield return new WaitForSeconds(0.5f);
        // Only starts the press if it is not already down, so two drops close together play the
        // press sound once.
        if (!press.GetComponent<Animator>().GetBool("press"))
        {
            press_s.Play();
            press.GetComponent<Animator>().SetBool("press", true);
        }

        f_WrongKillAction();
        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;

        Destroy(gameObject.transform.parent.gameObject);
    }

    public IEnumerator f_goUp()
    {
        StopCoroutine("f_DestroyEnemys");
        gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;

        vacuum.Play();

        // All four vacuum flags are cleared first so only the one chosen for this door below is
        // active.
        Vacuum_eff.GetComponent<Animator>().SetBool("vacuum", false);
        Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c", false);
        Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_l", false);
        Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_r", false);

        var _sprRend = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < _sprRend.Length; i++)
        {
            // Moves every sprite to the "Souznik" sorting layer for the duration of the vacuum
            // animation.
            _sprRend[i].sortingLayerName = "Souznik";
        }

        // Door 0 uses the plain vacuum effect, door 1 picks the left or right centre effect at
        // random, and door 2 uses the right effect; each waits three seconds before clearing the
        // door and destroying the object.
        if (number_door == 0)
        {

            enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", true);
            yield return new WaitForSeconds(0.2f);
            enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", false);
            gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("up", true);
            Vacuum_eff.GetComponent<Animator>().SetBool("vacuum", true);
            f_WrongKillAction();
            yield return new WaitForSeconds(3f);
            enter_doors[number_door].GetComponent<C_Door>().isBusy = false;

            Vacuum_eff.GetComponent<Animator>().SetBool("vacuum", false);
            Destroy(gameObject.transform.parent.gameObject);
        }

        else if (number_door == 1)
        {
            int r = Random.Range(0, 2);
            if (r == 0)
            {
                enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", true);
                yield return new WaitForSeconds(0.2f);
                enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", false);
                gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("up", true);
                Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c", false);
                Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c", true);
                f_WrongKillAction();
                yield return new WaitForSeconds(3f);
                enter_doors[number_door].GetComponent<C_Door>().isBusy = false;

                Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c", false);
                Destroy(gameObject.transform.parent.gameObject);
            }

            else
            {
                enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", true);
                yield return new WaitForSeconds(0.2f);
                enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", false);
                gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("up", true);
                Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_l", false);
                Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_l", true);
                f_WrongKillAction();
                yield return new WaitForSeconds(3f);
                enter_doors[number_door].GetComponent<C_Door>().isBusy = false;

                Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_l", false);
                Destroy(gameObject.transform.parent.gameObject);

            }
        }

        else if (number_door == 2)
        {
            enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", true);
            yield return new WaitForSeconds(0.2f);
            enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", false);
            gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("up", true);
            Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_r", true);
            f_WrongKillAction();
            yield return new WaitForSeconds(3f);
            enter_doors[number_door].GetComponent<C_Door>().isBusy = false;

            Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_r", false);
            Destroy(gameObject.transform.parent.gameObject);
        }
    }

    IEnumerator f_Froze()
    {
        // Set before the first yield, so input and the timer see the frozen state from this frame
        // on.
        is_froze = true;

        yield return new WaitForSeconds(1f);

        gameObject.transform.Find("common_norm").gameObject.GetComponent<Animator>().Play("common_freeze");

        // Hands the freeze effect and the parent object to the door, which holds them while the
        // prisoner stays frozen.
        enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = true;
        freeze.transform.position = gameObject.transform.parent.position;
        enter_doors[number_door].GetComponent<C_Door>().freeze = freeze;
        enter_doors[number_door].GetComponent<C_Door>().gmo = gameObject.transform.parent.gameObject;
        yield return new WaitForSeconds(5f);
        // After five seconds the door is marked free, but this coroutine does not destroy the
        // prisoner.
        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
    }

    void f_WrongKillAction()
    {
        // Every call increments the counter and plays the sound, even when all three markers are
        // already shown.
        C_GameController.instance.m_Souznik += 1;
        wrong_shot.Play();
        // Shows the first inactive marker; showing the third one also sets client_die.
        if (!wrong_kill[0].active)
        {
            wrong_kill[0].SetActive(true);
        }

        else if (!wrong_kill[1].active)
        {
            wrong_kill[1].SetActive(true);
        }

        else if (!wrong_kill[2].active)
        {
            wrong_kill[2].SetActive(true);
            C_GameController.client_die = true;
        }
    }

    IEnumerator f_die()
    {
        // The tutorial follow-up runs when this prisoner is the first of its kind, as in the swipe
        // branches.
        if (C_GameController.instance.ml_firstMob.Contains("souznik"))
        {
            StartCoroutine("f_Camera");
        }
        gameObject.transform.Find("common_norm").gameObject.SetActive(false);
        gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        die_view.SetActive(true);
        gameObject.transform.parent.GetComponent<Animator>().Play("common_dead");
        die_view.transform.position = new Vector3(die_view.transform.position.x, die_view.transform.position.y, die_view.transform.position.z);

        yield return new WaitForSeconds(0.5f);
        // The door is freed after half a second, before the fade, so a new prisoner can claim it
        // while this one fades out.
        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;

        SpriteRenderer[] _sprRend = GetComponentsInChildren<SpriteRenderer>();
        // 50 steps of 0.02 alpha fade every sprite from opaque to invisible; each tiny wait lasts
        // at least one frame.
        int i = 50;
        while (i > 0)
        {
            for (int i2 = 0; i2 < _sprRend.Length; i2++)
            {
                _sprRend[i2].color -= new Color(0, 0, 0, 0.02f);
            }
            yield return new WaitForSeconds(0.0005f);
            --i;
        }

        Destroy(gameObject.transform.parent.gameObject);
    }

    IEnumerator f_Bonus(int _cash)
    {
        if (svipe)
        {
            // The green number flies to money_counter in 30 equal per-frame steps, each one
            // thirtieth of the distance.
            GameObject m_bonus = (GameObject)Instantiate(C_GameController.instance.m_bonusGreen, transform.position, Quaternion.identity);
            m_bonus.transform.parent = transform;
            m_bonus.GetComponent<TextMesh>().text = "+" + _cash.ToString();
            Vector3 _sdvig = (money_counter.transform.position - transform.position) / 30f;
            for (int i = 0; i < 30; i++)
            {
                m_bonus.transform.position += _sdvig;
                yield return null;
            }
            Destroy(m_bonus);

            if (money != null)
            {
                money_s.Play();
                if (!C_GameController.lose)
                {
                    moneyGet = true;
                    money_counter.SetActive(true);
                    money_counter.particleSystem.Play();
                    // Adds cash in steps of 10, one step per frame; a bonus of 340 takes 34 frames
                    // and ends with cash 340 higher.
                    for (int i = 0; i < _cash; i += 10)
                    {
                        if (!C_GameController.lose)
                        {
                            C_GameController.cash += 10f;
                            text.text = C_GameController.cash.ToString();
                            yield return null;
                        }
                    }
                }
            }
        }
        else
        {
            GameObject m_bonus = (GameObject)Instantiate(C_GameController.instance.m_bonusRed, transform.position, Quaternion.identity);
            m_bonus.transform.parent = transform;
            m_bonus.GetComponent<TextMesh>().text = _cash.ToString();
            // The red number rises 0.03 per frame for 50 frames, 1.5 units in all, and no cash is
            // added.
            for (int i = 0; i < 50; i++)
            {
                m_bonus.transform.position += new Vector3(0, 0.03f, 0);
                yield return null;
            }
            Destroy(m_bonus);
        }
        // Both branches then wait 0.8 seconds and end the prisoner; destroying the parent also
        // stops f_MoneyCome if it is still waiting.
        yield return new WaitForSeconds(0.8f);

        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;

        Destroy(gameObject.transform.parent.gameObject);
    }

    IEnumerator f_MoneyCome()
    {
        if (!is_froze)
        {
            SpriteRenderer[] _sprRend = GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < _sprRend.Length; i++)
            {
                // Puts the prisoner and the money particles on the "side_runner" sorting layer for
                // the run-off animation.
                _sprRend[i].sortingLayerName = "side_runner";

            }

            if (money.GetComponentInChildren<ParticleSystem>() != null)
            {

                money.GetComponentInChildren<ParticleSystem>().renderer.sortingLayerName = "side_runner";
            }

            // Random.Range(100, 500) with ints gives 100 to 499; integer division by 10 then times
            // 10 rounds down to a multiple of 10, for example 347 gives 340, so the bonus is 100
            // to 490.
            int cash = Mathf.RoundToInt(Random.Range(100, 500) / 10)*10;


            // Started by name with the amount as its argument, so f_Bonus runs alongside the
            // run-off below.
            StartCoroutine("f_Bonus", cash);

            if (is_froze || die)
            {
                yield break;
            }

            // Same left, right or random run-off as f_DestroyEnemys, but it switches to the
            // common_side view and waits two seconds instead of one.
            if (!is_froze && number_door == 0)
            {
                gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("run_c_l", true);
                gameObject.transform.Find("common_norm").gameObject.SetActive(false);
                GameObject _obj = gameObject.transform.Find("common_side").gameObject;
                _obj.SetActive(true);
                _obj.transform.Find("common_side").GetComponent<Animator>().SetBool("right", true);
                die = true;
                yield return new WaitForSeconds(2f);

                if (!svipe)
                {
                    enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                    Destroy(gameObject.transform.parent.gameObject);
                }
            }
            else if (!is_froze && number_door == 2)
            {
                gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("run_c_r", true);
                gameObject.transform.Find("common_norm").gameObject.SetActive(false);
                GameObject _obj = gameObject.transform.Find("common_side").gameObject;
                _obj.SetActive(true);
                _obj.transform.Find("common_side").GetComponent<Animator>().SetBool("right", true);
                die = true;
                yield return new WaitForSeconds(2f);

                if (!svipe)
                {
                    enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                    Destroy(gameObject.transform.parent.gameObject);
                }
            }
            else
            {
                int r = Random.Range(0, 2);
                if (r == 0)
                {
                    gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                    gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("run_c_l", true);
                    gameObject.transform.Find("common_norm").gameObject.SetActive(false);
                    GameObject _obj = gameObject.transform.Find("common_side").gameObject;
                    _obj.SetActive(true);
                    _obj.transform.Find("common_side").GetComponent<Animator>().SetBool("right", true);
                    die = true;
                    yield return new WaitForSeconds(2f);

                    if (!svipe)
                    {
                        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                        Destroy(gameObject.transform.parent.gameObject);
                    }
                }
                else if (r == 1)
                {
                    gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                    gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    gameObject.transform.Find("common_norm").GetComponent<Animator>().SetBool("run_c_r", true);
                    gameObject.transform.Find("common_norm").gameObject.SetActive(false);
                    GameObject _obj = gameObject.transform.Find("common_side").gameObject;
                    _obj.SetActive(true);
                    _obj.transform.Find("common_side").GetComponent<Animator>().SetBool("right", true);
                    die = true;
                    yield return new WaitForSeconds(2f);

                    if (!svipe)
                    {
                        enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
                        Destroy(gameObject.transform.parent.gameObject);
                    }
                }
            }
        }
        // Also reached right away when the prisoner is frozen, in which case nothing else in this
        // coroutine runs.
        money_counter.particleSystem.Stop();
    }

    IEnumerator f_Teleport()
    {
        teleport_s.Play();
        // Refreshes the cash display so it matches the controller's total from the moment this
        // prisoner spawns.
        text.text = C_GameController.cash.ToString();

        GameObject _teleport = (GameObject)Instantiate(teleport, Vector3.zero, teleport.transform.rotation);
        _teleport.SetActive(true);
        _teleport.transform.position = enter_doors[number_door].transform.position;
        // The teleport effect sits 1.46 above the door and the prisoner 0.6 below it.
        _teleport.transform.position = new Vector3(_teleport.transform.position.x, _teleport.transform.position.y + 1.46f, _teleport.transform.position.z);
        gameObject.transform.parent.transform.position = new Vector3(enter_doors[number_door].transform.position.x, enter_doors[number_door].transform.position.y - 0.6f, enter_doors[number_door].transform.position.z);

        // These two flags are set before the first yield, which lets the next Update start the
        // timer and read input while the fade-in is still running.
        teleporter = false;

        action = true;

        SpriteRenderer[] _sprRend = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < _sprRend.Length; i++)
        {
            // Starts all sprites fully transparent; 50 steps of 0.02 then bring alpha back to 1.
            _sprRend[i].color = new Color(1, 1, 1, 0);
        }
        int HLight = 50;
        while (HLight > 0)
        {
            for (int i = 0; i < _sprRend.Length; i++)
            {
                _sprRend[i].color += new Color(0, 0, 0, 0.02f);
            }
            yield return new WaitForSeconds(0.0005f);
            --HLight;
        }

        // The teleport effect stays for one more second after the fade-in, then is removed.
        yield return new WaitForSeconds(1f);
        _teleport.SetActive(false);
        Destroy(_teleport);
    }
}
