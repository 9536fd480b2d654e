/*
 * Runs one fluid enemy that appears at a door, counts down its lifetime and then lunges at the
 * player unless a swipe removes it first. Awake starts f_Teleport, which places the parent object
 * by the chosen door and fades it in; clearing teleporter then lets Update start the
 * f_DestroyEnemys countdown. Each frame Update reads static flags on C_GameController (lost game,
 * fire wave, freeze wave) and runs the swipe input in f_ActionController, which can start the
 * vacuum exit f_goUp or the hatch-and-press exit f_goDown. The lunge, vacuum, fire and freeze-kill
 * exits clear the door's C_Door.isBusy and destroy the parent object rather than this one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C_Fluid : MonoBehaviour 
{
	public static bool create_access = true;
	/// <summary>
	/// Indexed by number_door for this fluid's own door; entry 1 is also the target point of the
	/// lunge in f_DestroyEnemys.
	/// </summary>
	public List<GameObject> enter_doors;

	public float respawn_time = 4f, life_time = 6f;
	/// <summary>
	/// f_Froze_Destroy runs once count_shot equals hp while the fluid is frozen and not immune; hp
	/// defaults to 2.
	/// </summary>
	public int number_door,count_shot, hp = 2;
	private Vector3 lastMousePos, touchDelta, newMousePos;
	private RaycastHit2D hit;
	public ParticleSystem freeze;
    /// <summary>
    /// f_Froze sets is_froze and clears bullet_imunitet for the freeze window, and restores both
    /// when the ice has faded.
    /// </summary>
    public bool is_froze, bullet_imunitet = true;
    /// <summary>
    /// Starts true so Update starts nothing until f_Teleport clears it; f_DestroyEnemys sets it
    /// true again before its first yield, so clearing it leads to exactly one countdown start.
    /// </summary>
    private bool teleporter = true;
    public GameObject health;
	public int id, local_id;
    public bool die;
	public GameObject teleport,Vacuum_eff;
	/// <summary>
	/// Set by f_Teleport; until then Update skips input, freeze and fire handling.
	/// </summary>
	bool action;

	public GameObject press,luk_open;

	public AudioSource press_s, teleport_s, hatch_mimo, atack, vacuum;

	public GameObject m_openMouth;

	private bool froze_one;
	/// <summary>
	/// Set when the lunge begins; after that swipes and the freeze wave no longer affect this
	/// fluid.
	/// </summary>
	private bool m_isAtack = false;

	[HideInInspector]
	public float m_startLifeTime;

	public GameObject m_arrowTutor;

	void Awake ()	// Use this for initialization
	{
        // Shows the closed hatch sprite and clears the door's drag animation before the fluid
        // arrives; m_startLifeTime keeps the configured lifetime because life_time is counted down
        // later.
        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<SpriteRenderer>().enabled = true;
        enter_doors[number_door].transform.Find("gar_door_open").GetComponent<SpriteRenderer>().enabled = false;
        StartCoroutine (f_Teleport ());
		enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag",false);
		m_startLifeTime = life_time;
    }
    void Update ()
	{
        if (C_GameController.lose)
        {            		
			Destroy(gameObject.transform.parent.gameObject);
        }
        if (!teleporter)
        {
			// Started by name because StopCoroutine with a string only stops coroutines that were
			// started with the same string.
			StartCoroutine ("f_DestroyEnemys");
        }
        if (action)
	    {         
            // Kills the fluid only during a freeze, when bullet_imunitet is false, and only once
            // the shot count matches hp.
            if (!bullet_imunitet && hp == count_shot && is_froze)
            {
                f_Froze_Destroy();
            }
			f_ActionController ();
            if (C_GameController.fire_around_generate && !die)
            {
                StopCoroutine("f_DestroyEnemys");
            }
			if (C_GameController.fire_around && !die)
			{	
				// A fire wave frees the door at once and removes the fluid after a 2 second delay.
				enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
				enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = false;
				Destroy (gameObject.transform.parent.gameObject,2f);
			}
            // froze_one stops this block from starting a second f_Froze during the same freeze
            // window; f_Froze clears it at the very end. A lunge already under way is not frozen.
            if (C_GameController.froze_around_generate && !die && !froze_one && !m_isAtack)
            {               
                froze_one = true;                
                StopCoroutine("f_DestroyEnemys");
                StartCoroutine(f_Froze());
            }
		}
    }

    public IEnumerator f_DestroyEnemys ()
	{
        teleporter = true;
        // With the default life_time of 6 this loops six times, about six seconds; after a freeze
        // it resumes from whatever life_time is left.
        while (life_time > 0)
		{
			life_time--;
            yield return new WaitForSeconds(1);
		}
		m_isAtack = true;
        if (!die)
        {
            // Shrinks the health bar width by 0.3 per lunge and clamps it at zero instead of
            // letting it go negative.
            if (health.transform.localScale.x >= 0.3f)
            {
                health.transform.localScale -= new Vector3(0.3f, 0, 0);
            }
            else
            {
                health.transform.localScale = new Vector3(0, 0, 0);
            }            
            // Moves the body and its open-mouth sprite to the powerups layer at orders 11 and 12
            // so the lunge draws above the scene.
            gameObject.transform.Find("fluid_body").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "powerups";
            gameObject.transform.Find("fluid_body").transform.Find("evil").gameObject.GetComponent<SpriteRenderer>().enabled = false;
            gameObject.transform.Find("fluid_body").transform.Find("evil_open").gameObject.GetComponent<SpriteRenderer>().enabled = true;
            gameObject.transform.Find("fluid_body").transform.Find("evil_open").gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "powerups";
            gameObject.transform.Find("fluid_body").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 11;
            gameObject.transform.Find("fluid_body").transform.Find("evil_open").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 12;
            gameObject.GetComponent<PolygonCollider2D>().enabled = false;
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			atack.Play();
            // Splits the way to door 1 into 30 equal steps; each step also grows the parent by
            // 0.4, so the fluid ends 12 units larger at the door.
            Vector3 _sdvig = (enter_doors[1].transform.position - gameObject.transform.parent.transform.position) / 30;
            int i = 30;
            while(i > 0)
            {
                // Holds the lunge while the game controller reports a pause, without using up any
                // of the 30 steps.
                while (C_GameController.instance.m_pauseNow) { yield return null; }

                gameObject.transform.parent.transform.localScale += new Vector3 (0.4f,0.4f,0f);
	            gameObject.transform.parent.transform.position += _sdvig;
	            yield return new WaitForSeconds (0.005f);
	            i--;
            }            
            C_Blood.slim = true;
		}
		// Runs even if die was set during the countdown, so the door is freed either way.
		enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
		Destroy(gameObject.transform.parent.gameObject);
    }

	void f_Froze_Destroy ()
	{
		die = true;
		freeze.transform.position = gameObject.transform.parent.position;
		freeze.Play ();
		enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
		enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = false;
		Destroy (gameObject.transform.parent.gameObject);
	} 

	void f_ActionController ()
	{
		// Raycasts once at press time; the release below uses that hit, so the swipe has to start
		// on the fluid.
		if (Input.GetMouseButtonDown (0)) 
		{
			lastMousePos = Input.mousePosition;
			touchDelta = Vector3.zero;
			hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
		}

		if (Input.GetMouseButtonUp (0) && !is_froze && !m_isAtack) 
		{
			newMousePos = Input.mousePosition;
			touchDelta = newMousePos - lastMousePos;
			if (hit.collider != null) 
			{
				// An upward drag of more than 30 pixels on this fluid pumps it, but only when the
				// pump is ready and no freeze wave is building; clearing m_pumpReady stops a
				// second fluid taking the same pump.
				if (touchDelta.y > 30 && !C_GameController.froze_around_generate && C_GameController.m_pumpReady && hit.collider.gameObject.tag == "enemy_fluid" && hit.collider.gameObject.GetComponent<C_Fluid>().id == id) 
					{	
                        C_GameController.m_pumpReady = false;
						die = true;
						gameObject.GetComponent<PolygonCollider2D>().enabled = false;
						gameObject.GetComponent<BoxCollider2D>().enabled = false;
						StartCoroutine (f_goUp ());
						StartCoroutine("f_HideArrowTutor");

						// The first fluid pumped removes "fluid" from the first-mob list, so the
						// camera tutorial plays once.
						if(C_GameController.instance.ml_firstMob.Contains("fluid"))
						{
							C_GameController.instance.ml_firstMob.Remove("fluid");
							StartCoroutine("f_Camera");
						}
					}
				// The crush swipe takes the same id check, so only the pressed fluid opens its hatch.
				if (hit.collider.gameObject.tag == "enemy_fluid" && hit.collider.gameObject.GetComponent<C_Fluid>().id == id && touchDelta.y < -30 && !C_GameController.froze_around_generate && C_GameController.m_pressReady) 
					{
						C_GameController.m_pressReady = false;
						StartCoroutine(f_goDown());
                }
			}
		}
	}

	IEnumerator f_HideArrowTutor()
	{
		if(m_arrowTutor != null)
		{
			SpriteRenderer[] _sprRend = m_arrowTutor.GetComponentsInChildren<SpriteRenderer>();
			// Fifty frames at 0.02 alpha take the arrow from fully opaque to transparent before it
			// is destroyed.
			int i = 50;
			while(i > 0)
			{
				for(int s = 0; s < _sprRend.Length; s++)
					_sprRend[s].color-= new Color(0,0,0,0.02f);
				yield return null;
				--i;
			}
			Destroy(m_arrowTutor);
		}
	}

	IEnumerator f_Camera()
	{
		yield return new WaitForSeconds(1);
		// Waits one second, plays the camera's drag tutorial and enables the pistol three seconds
		// after that.
		Camera.main.GetComponent<Animator>().Play("tutor_drag");
		C_GameController.instance.Invoke("f_PistolEnable", 3f);
	}

	IEnumerator f_goUp ()
	{
		// Stops the countdown so the lunge cannot start while the fluid is being sucked up.
		StopCoroutine("f_DestroyEnemys");
		die = true;
		gameObject.GetComponent<PolygonCollider2D>().enabled = false;
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		vacuum.Play ();
		// All four vacuum flags are cleared first so only the one chosen below plays.
		Vacuum_eff.GetComponent<Animator>().SetBool("vacuum", false);
		Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_r", false);
		Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_l", false);
		Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_r", false);
		if (number_door == 0) 
		{
			enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag",true);
			yield return new WaitForSeconds(0.2f);
			enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag",false);
			gameObject.transform.Find("fluid_body").GetComponent<Animator>().SetBool("up",true);
			Vacuum_eff.GetComponent<Animator>().SetBool("vacuum", true);
			yield return new WaitForSeconds (3f);
			enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
			Vacuum_eff.GetComponent<Animator>().SetBool("vacuum", false);
			Destroy (gameObject.transform.parent.gameObject);
		} 
		else if (number_door == 1) 
		{
			// Door 1 picks the right or left vacuum effect at random, 0 or 1; with the tutorial
			// arrow present it always uses the right one.
			int r = Random.Range(0, 2);

			if(m_arrowTutor != null)
				r = 0;

			if (r == 0)
			{
				enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag",true);
				yield return new WaitForSeconds(0.2f);
				enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag",false);
				gameObject.transform.Find("fluid_body").GetComponent<Animator>().SetBool("up",true);
				Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_r", false);
				Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_r", true);
				yield return new WaitForSeconds (3f);
				enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
				Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_r", false);
				Destroy (gameObject.transform.parent.gameObject);
			} 
			else
			{					
				enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag",true);
				yield return new WaitForSeconds(0.2f);
				enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag",false);
				gameObject.transform.Find("fluid_body").GetComponent<Animator>().SetBool("up",true);
				Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_l", false);
				Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_l", true);
				yield return new WaitForSeconds (3f);
				enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
				Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_c_l", false);
				Destroy (gameObject.transform.parent.gameObject);
			}
		} 
		else if ( number_door == 2) 
		{
			enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag",true);
			yield return new WaitForSeconds(0.2f);
			enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag",false);
			gameObject.transform.Find("fluid_body").GetComponent<Animator>().SetBool("up",true);
			Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_r", true);
			yield return new WaitForSeconds (3f);
			enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
			Vacuum_eff.GetComponent<Animator>().SetBool("vacuum_r", false);
			Destroy (gameObject.transform.parent.gameObject);
		}
	}

	IEnumerator f_goDown ()
	{
        hatch_mimo.Play ();
		// Opens the hatch for one second, closes it, then after half a second starts the press
		// unless it is already pressing.
		enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<Animator>().SetBool("open",true);
        yield return new WaitForSeconds(1);
        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<Animator>().SetBool("open",false);
        yield return new WaitForSeconds(0.5f);
        if(!press.GetComponent<Animator>().GetBool("press_fluid"))
		{
			press.GetComponent<Animator>().SetBool("press_fluid",true);
        	press_s.Play();
		}
    }

    IEnumerator f_goDown_Froze()
    {
        // Swaps the hatch to its open sprite for one second and back to closed.
        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<SpriteRenderer>().enabled = false;
        enter_doors[number_door].transform.Find("gar_door_open").GetComponent<SpriteRenderer>().enabled = true;
        yield return new WaitForSeconds(1);
        enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<SpriteRenderer>().enabled = true;
        enter_doors[number_door].transform.Find("gar_door_open").GetComponent<SpriteRenderer>().enabled = false;
    }

	IEnumerator f_Froze ()
	{		
		is_froze = true;
		bullet_imunitet = false;
		// After 2 seconds the body shows the freeze animation and the door is marked free but
		// frozen, with this fluid's particle system and parent handed to the door.
		yield return new WaitForSeconds (2);
		gameObject.transform.Find ("fluid_body").gameObject.GetComponent<Animator> ().Play ("fluid_freeze");
		enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
		enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = true;
		freeze.transform.position = gameObject.transform.parent.position;
		enter_doors[number_door].GetComponent<C_Door>().freeze = freeze;
		enter_doors[number_door].GetComponent<C_Door>().gmo = gameObject.transform.parent.gameObject;
		yield return new WaitForSeconds (8);
		// A hundred steps of 0.01 alpha every 0.02 seconds fade the ice out over about two
		// seconds.
		for (int i = 0; i < 100; i++) 
		{
			gameObject.transform.Find ("fluid_frozen").GetComponent<SpriteRenderer> ().color -= new Color (0, 0, 0, 0.01f);
			yield return new WaitForSeconds (0.02f);
		}
		gameObject.transform.Find ("fluid_body").gameObject.GetComponent<Animator> ().enabled = true;
		is_froze = false;
		enter_doors[number_door].GetComponent<C_Door>().isBusy = true;
		enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = false;
		bullet_imunitet = true;
		gameObject.transform.Find ("fluid_frozen").gameObject.SetActive (false);
		// The countdown resumes from the remaining life_time, and froze_one is cleared last so a
		// later freeze wave can freeze this fluid again.
		StartCoroutine("f_DestroyEnemys");
		froze_one = false;
    }

	IEnumerator f_Teleport ()
	{
		teleport_s.Play();
        GameObject _teleport = Instantiate (teleport, Vector3.zero, teleport.transform.rotation) as GameObject;
		_teleport.SetActive (true);
		// The teleport effect sits 1.46 above the door and the fluid 0.6 below it.
		_teleport.transform.position = enter_doors[number_door].transform.position;
		_teleport.transform.position = new Vector3(_teleport.transform.position.x , _teleport.transform.position.y + 1.46f , _teleport.transform.position.z);
		gameObject.transform.parent.transform.position = new Vector3(enter_doors[number_door].transform.position.x , enter_doors[number_door].transform.position.y - 0.6f , enter_doors[number_door].transform.position.z);
        teleporter = false;
		action = true;
		SpriteRenderer[] _sprRend = GetComponentsInChildren<SpriteRenderer> ();
		// Every child sprite is reset to transparent white, so any tint set in the scene is
		// replaced before the fade-in.
		for (int i = 0; i < _sprRend.Length; i++)
			_sprRend[i].color = new Color (1, 1, 1, 0);

		for (int i = 0; i < 50; i++) 
		{
			for (int k = 0; k < _sprRend.Length; k++)
				_sprRend [k].color += new Color (0, 0, 0, 0.02f);
			// Fifty steps of 0.02 alpha bring the sprites to full opacity, at most one step per
			// frame, then the effect stays one more second before it is destroyed.
			yield return new WaitForSeconds (0.0005f);
		}
		yield return new WaitForSeconds (1);

		_teleport.SetActive (false);
		Destroy (_teleport);
	}
}
