/*
 * Drives one heavy enemy that appears at a door from enter_doors, shoots down a shared health bar
 * on a timer, and leaves when swiped down, frozen, burned or when its life timer ends. Awake
 * closes the door and starts f_Teleport, which places the parent object and sets the flags that
 * let Update start the lifetime countdown and the shooting loop and turn on swipe input.
 * f_ActionController reads swipes: up runs a short vacuum lift, down sends the enemy through the
 * hatch and press. State is shared through static C_GameController flags and the door's C_Door
 * fields, which most exit paths clear before destroying the parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class C_HeavyBandit : MonoBehaviour {
	public List<GameObject> enter_doors;
	/// <summary>
	/// Index into enter_doors; every door lookup in this class goes through it.
	/// </summary>
	public int number_door = 0;
	/// <summary>
	/// Compared with hp in Update; once equal, and with immunity off, the enemy is removed.
	/// </summary>
	public int count_shot = 0;
	private RaycastHit2D hit;
	private Vector3 lastMousePos;
	private Vector3 touchDelta;
	private Vector3 newMousePos;
	public GameObject health;
	public float damage = 0;
	public float KD = 0;
	/// <summary>
	/// A swipe acts only if the collider under the press belongs to a C_HeavyBandit with this same
	/// id.
	/// </summary>
	public int id = 0;
	public int local_id = 0;
	public float respawn_time = 3f;
	public float life_time = 10f;
	public int hp = 1;
	public bool bullet_imunitet = true;
	public GameObject press;
	public GameObject die_view;
	public static bool create_access = true;
	private bool is_froze = false;
	public ParticleSystem freeze;
	private bool die = false;
	public ParticleSystem enemy_shoot;
	public GameObject teleport;
	public GameObject down;
	private bool action = false;
	public GameObject luk_open;
	public AudioSource press_s;
	public AudioSource teleport_s;
	public AudioSource shot_s;
	public AudioSource hatch_norm;
	public AudioSource vacuum;
	/// <summary>
	/// Keeps f_Froze from being started again on later frames while froze_around stays true.
	/// </summary>
	private bool froze_one = false;
	public float m_startKD;
	/// <summary>
	/// Cleared while a shot is in progress so the shooting loop cannot fire a second overlapping
	/// shot.
	/// </summary>
	private bool GetDamage = true;
	/// <summary>
	/// Set false by f_Teleport and true again by f_DestroyEnemys.
	/// </summary>
	private bool teleporter = true;
	public GameObject m_arrowTutor;
	
	void Awake () 
	{
		enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<SpriteRenderer>().enabled = true;
		enter_doors[number_door].transform.Find("gar_door_open").GetComponent<SpriteRenderer>().enabled = false;
		StartCoroutine(f_Teleport());
		enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", false);
		gameObject.GetComponent<Animator>().SetBool("down", false);
		// Kept so KD, counted down before each shot, can be set back to it for the next one.
		m_startKD = KD;
	}
	
	void Update () 
	{
		// Destroys the parent, so the whole enemy group goes, not just this object.
		if (C_GameController.lose)
		{
			shot_s.Stop();
			Destroy(gameObject.transform.parent.gameObject);
		}
		// f_DestroyEnemys sets teleporter back to true before its first yield, so this block
		// starts both coroutines only once, on the first frame after the teleport.
		if (teleporter == false)
		{
			StartCoroutine("f_DestroyEnemys");
			StartCoroutine("health_manipulate");
		}
		if (action == true)
		{
			// Immunity is cleared only by f_Froze, so a frozen enemy takes the f_Froze_Destroy
			// branch and plays the freeze effect.
			if (bullet_imunitet == false && hp == count_shot)
			{
				if (is_froze == true)
				{
					f_Froze_Destroy();
				}
				else
				{
					enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
					enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = false;
					shot_s.Stop();
					Destroy(gameObject.transform.parent.gameObject);
				}
			}
			f_ActionController();
			// The die check stops an enemy already going down the hatch from also burning.
			if (C_GameController.fire_around == true && die == false)
				StartCoroutine("f_fire");
			if (C_GameController.froze_around == true && die == false && froze_one == false)
			{
				froze_one = true;
				StopCoroutine("f_DestroyEnemys");
				StartCoroutine(f_Froze());
			}
		}
	}
	IEnumerator f_fire()
	{
		// The lifetime countdown is stopped so it cannot destroy the parent during the burn
		// animation.
		StopCoroutine("f_DestroyEnemys");
		yield return new WaitForSeconds(2f);
		gameObject.GetComponent<Animator>().enabled = false;
		gameObject.transform.Find("heavy_norm").gameObject.SetActive(false);
		GameObject _sk =  gameObject.transform.Find("skeleton").gameObject;
		_sk.SetActive(true);
		// A random wait between 1.5 and 6 seconds before the skeleton collapses.
		yield return new WaitForSeconds(Random.Range(1.5f, 6f));
		_sk.GetComponentInChildren<Animator>().Play("Die");
		yield return new WaitForSeconds(1f);
		enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
		enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = false;
		Destroy(gameObject.transform.parent.gameObject);
	}
	
	void f_Froze_Destroy()
	{
		// The shared freeze particle is moved to the enemy before playing, so it shows where the
		// enemy stood.
		freeze.transform.position = gameObject.transform.parent.transform.position;
		freeze.Play();
		enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
		enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = false;
		shot_s.Stop();
		Destroy(gameObject.transform.parent.gameObject);
	}
	
	void f_ActionController()
	{
		if (Input.GetMouseButtonDown(0))
		{
			lastMousePos = Input.mousePosition;
			touchDelta = Vector3.zero;
			// A zero-direction 2D raycast returns the collider containing the world point under
			// the cursor.
			hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);	
		}
		if (Input.GetMouseButtonUp(0) && is_froze == false)
		{
			newMousePos = Input.mousePosition;
			// The swipe is read from screen pixels: pressing at y=200 and releasing at y=250 gives
			// 50, over 30, so it counts as up; releasing at 150 gives -50, a down swipe.
			touchDelta = newMousePos - lastMousePos;
			if (hit.collider != null) 
			{
				if (touchDelta.y > 30 && C_GameController.froze_around_generate == false && C_GameController.m_pumpReady == true) 
				{
					if (hit.collider.gameObject.tag == "enemy_heavy" && hit.collider.gameObject.GetComponent<C_HeavyBandit>().id == id && press.GetComponent<Animator>().GetBool("press") == false)
					{
						// The pump is taken here and not given back by f_goUp, so only code that
						// sets m_pumpReady again allows another lift.
						C_GameController.m_pumpReady = false;
						StartCoroutine(f_goUp());
					}
				} 
				else if (touchDelta.y < -30 && C_GameController.froze_around_generate == false && C_GameController.m_pressReady == true) 
				{	
					if (hit.collider.gameObject.tag == "enemy_heavy" && hit.collider.gameObject.GetComponent<C_HeavyBandit>().id == id && gameObject.GetComponent<Animator>().GetBool("up") == false)
					{
						enemy_shoot.Stop();
						shot_s.Stop();
						C_GameController.m_pressReady = false;
						// Colliders are turned off and die is set so raycasts, the shooting loop
						// and the fire and freeze handlers ignore this enemy from now on.
						gameObject.GetComponent<PolygonCollider2D>().enabled = false;
						gameObject.GetComponent<BoxCollider2D>().enabled = false;
						die = true;
						StartCoroutine(f_goDown());
						// Only the first heavy bandit pressed finds the entry, so the tutorial
						// camera plays once.
						if (C_GameController.instance.ml_firstMob.Contains("heavy_bandit") == true)
						{
							C_GameController.instance.ml_firstMob.Remove("heavy_bandit");
							StartCoroutine("f_Camera");
						}
					}
				}
			} 
		}
		else  if (Input.GetMouseButtonUp(0) && is_froze == true) 
		{
			newMousePos = Input.mousePosition;
			touchDelta = newMousePos - lastMousePos;
			if (hit.collider != null && touchDelta.y < -30 &&
			    hit.collider.gameObject.tag == "enemy_heavy" && 
			    hit.collider.gameObject.GetComponent<C_HeavyBandit>().id == id)
			{
				// A frozen enemy is not removed by a down swipe; the door only shows open for one
				// second.
				StartCoroutine(f_goDown_Froze());
			}
		}
	}

	IEnumerator f_Camera()
	{
		yield return new WaitForSeconds(1f);
		C_GameController.instance.pistolet.SetActive(false);
		if (AdmobManager.Instance != null)
		{
			AdmobManager.Instance.HideBanner ();
		}
		Camera.main.GetComponent<Animator>().Play("tutor_press");
		// The pistol comes back three seconds after the tutorial animation starts.
		C_GameController.instance.Invoke("f_PistolEnable", 3f);
	}
	IEnumerator f_DownGo()
	{
		
		Vector3 v = down.transform.position;
		// Drops the down object 5 units at 15 units per second, about a third of a second.
		float y = down.transform.position.y - 5f;
		while (Vector3.Distance(down.transform.position, new Vector3(down.transform.position.x, y, down.transform.position.z)) > 0.05f) 
		{
			down.transform.position = Vector3.MoveTowards(down.transform.position, new Vector3(down.transform.position.x, y, down.transform.position.z), 15 * Time.deltaTime);
			yield return null;
		}
		if (Vector3.Distance(down.transform.position, new Vector3(down.transform.position.x, y, down.transform.position.z)) < 0.05f) 
		{
			// MoveTowards lands exactly on the target, so this restores the saved start position
			// for the next use.
			down.transform.position = v;
		}
	}

	public IEnumerator f_DestroyEnemys()
	{
		teleporter = true;
		// Counts whole seconds: with life_time 10 it ticks ten times, about ten seconds; with 2.5
		// it ticks at 2.5, 1.5 and 0.5, three times.
		while (life_time > 0) 
		{
			life_time--;
			yield return new WaitForSeconds(1f);
		}
		enemy_shoot.Stop();
		// Only isBusy is released here; isBusy_froze is left as it is.
		enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
		shot_s.Stop();
		Destroy(gameObject.transform.parent.gameObject);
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
		gameObject.GetComponent<PolygonCollider2D>().enabled = false;
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		hatch_norm.Play();
		// Timing: hatch opens at once, the down animation starts at 0.25 s, the hatch closes at
		// 0.75 s and the press fires at 1.25 s before the door is freed.
		enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<Animator>().SetBool("open", true);
		enemy_shoot.Stop();
		yield return new WaitForSeconds(0.25f);
		gameObject.GetComponent<Animator>().SetBool("down", true);
		// Door index 1 skips the down object's drop.
		if (number_door != 1)
		{
			StartCoroutine(f_DownGo());
		}
		yield return new WaitForSeconds(0.5f);
		enter_doors[number_door].transform.Find("gar_door_closed").GetComponent<Animator>().SetBool("open", false);
		yield return new WaitForSeconds(0.5f);
		if (press.GetComponent<Animator>().GetBool("press") == false)
		{
			press_s.Play();
			press.GetComponent<Animator>().SetBool("press", true);
		}
		enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
		Destroy(gameObject.transform.parent.gameObject);
	}
	public IEnumerator f_goUp()
	{
		vacuum.Play();
		enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", true);
		gameObject.GetComponent<Animator>().SetBool("up", true);
		yield return new WaitForSeconds(1f);
		enter_doors[number_door].transform.GetChild(0).GetComponent<Animator>().SetBool("drag", false);
		gameObject.GetComponent<Animator>().SetBool("up", false);
	}

	IEnumerator health_manipulate() 
	{
		// These conditions are checked only on entry; each restart at the end of a shot checks
		// them again.
		if (is_froze == false && C_GameController.fire_around_generate == false && die == false) 
		{
			// Waits KD whole seconds first; with KD 3 and damage 0.1 on a full bar of scale 1,
			// each cycle takes about four seconds, counting the one-second shot, and removes 0.1.
			while (KD > 0) 
			{
				KD--;
				yield return new WaitForSeconds (1f);
			}
			if (C_GameController.fire_around_generate == true || C_GameController.froze_around_generate == true)
				yield break;
			if (die == true)
				yield break;
			
			if (health.transform.localScale.x > damage && GetDamage == true && die == false) 
			{
				GetDamage = false;
				if (C_GameController.fire_around_generate == false)
				{
					shot_s.Play();
					enemy_shoot.Play();
					C_Blood.yushka = true;
				}
				yield return new WaitForSeconds (1f);
				if (die == true)
					yield break;
				enemy_shoot.Stop ();
				// The health bar is the x scale of the health object, so damage is in scale units.
				health.transform.localScale -= new Vector3 (damage, 0, 0);
				yield return new WaitForSeconds (KD);
				GetDamage = true;
				KD = m_startKD;
				// Started by name again rather than looped, after KD is restored from m_startKD.
				StartCoroutine ("health_manipulate");

			} 
			else if (damage >= health.transform.localScale.x && die == false) 
			{
				shot_s.Play();
				enemy_shoot.Play();
				C_Blood.yushka = true;
				yield return new WaitForSeconds (1f);
				enemy_shoot.Stop ();
				health.transform.localScale = new Vector3 (0, 0, 0);
			}
		}
	}

	IEnumerator f_Froze()
	{
		is_froze = true;
		// Clearing immunity lets the hp and count_shot check in Update take the frozen exit.
		bullet_imunitet = false;
		shot_s.Stop();
		yield return new WaitForSeconds(1f);
		gameObject.GetComponent<Animator>().Play("heavy_freeze");
		freeze.transform.position = gameObject.transform.parent.position;
		enter_doors[number_door].GetComponent<C_Door>().freeze = freeze;
		enter_doors[number_door].GetComponent<C_Door>().isBusy_froze = true;
		// The door keeps the freeze particle and the parent object.
		enter_doors[number_door].GetComponent<C_Door>().gmo = gameObject.transform.parent.gameObject;
		yield return new WaitForSeconds(5f);
		// After five more seconds the door is no longer busy, while isBusy_froze stays set.
		enter_doors[number_door].GetComponent<C_Door>().isBusy = false;
	}
	IEnumerator f_Teleport()
	{
		teleport_s.Play();
		GameObject _teleport = Instantiate(teleport, Vector3.zero, teleport.transform.rotation) as GameObject;
		_teleport.SetActive(true);
		_teleport.transform.position = enter_doors[number_door].transform.position;
		// The teleport effect sits 1.46 units above the door and the enemy 0.6 units below it.
		_teleport.transform.position = new Vector3(_teleport.transform.position.x, _teleport.transform.position.y + 1.46f, _teleport.transform.position.z);
		gameObject.transform.parent.transform.position = new Vector3(enter_doors[number_door].transform.position.x, enter_doors[number_door].transform.position.y - 0.6f, enter_doors[number_door].transform.position.z);
		teleporter = false;
		action = true;
		SpriteRenderer[] _sprRend = GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < _sprRend.Length; i++) 
		{
			_sprRend[i].color = new Color(1f, 1f, 1f, 0f);
		}
		// Fifty steps of 0.02 alpha take every child sprite from transparent to fully opaque; each
		// wait lasts at least a frame, so the fade runs over about fifty frames.
		for (int i = 50; i > 0; i--) 
		{
			for (int t = 0; t < _sprRend.Length; t++)
			{
				_sprRend[t].color += new Color(0f, 0f, 0f, 0.02f);
			}
			yield return new WaitForSeconds(0.0005f);
		}
		yield return new WaitForSeconds(1f);
		_teleport.SetActive(false);
		Destroy (_teleport);
	}
}
