/*
 * Runs one round of a tap-and-swipe door game. f_StartGame resets the HUD, the doors and the
 * static flags, then starts the door timer. Each frame Update waits out the level description,
 * checks whether the round has ended, spawns a prefab through a random free door at an interval
 * that shrinks over time, and passes touches to f_ActionController. f_Generate_Enemys picks a
 * branch by prefab name and uses each type's static create_access flag as a one-at-a-time lock,
 * released after the spawned instance's respawn_time. Fire and freeze lower the glass and pause
 * spawning through the *_around_generate statics until the glass is back up. Because so much state
 * is static, f_StartGame must run before every round.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class C_GameController : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so it points at the most recently awakened controller; f_StartGame reads its
	/// tutorial list through it.
	/// </summary>
	public static C_GameController instance { get; private set;}

	/// <summary>
	/// Indexed 0 to 2 by the spawn code, which always draws the door number from Random.Range(0,
	/// 3); the list is expected to hold at least three doors.
	/// </summary>
	public List<GameObject> enter_doors;
	/// <summary>
	/// Prefabs chosen by index. f_StartGame treats 4, 5 and 6 as the freeze, fire and medkit
	/// pickups, and f_Generate_Enemys matches each entry by its GameObject name.
	/// </summary>
	public List<GameObject> enemys;
	/// <summary>
	/// Slots 0 to 2 show the level's star texts, 4 the planet name and 5 the branch name;
	/// f_StartGame writes to index 5, so the list needs at least six entries.
	/// </summary>
	public List<TextMesh> ml_descrLevel = new List<TextMesh>();
	/// <summary>
	/// Names of types whose first spawn shows a tutorial arrow and sets m_tutor, which blocks all
	/// further spawns until f_PistolEnable clears it.
	/// </summary>
	public List<string> ml_firstMob = new List<string>();
	/// <summary>
	/// Arrow prefabs by index: 0 for the heavy bandit, 1 for the fluid and 2 for the souznik
	/// prefab.
	/// </summary>
	public List<GameObject> ml_arrow = new List<GameObject>();

	[HideInInspector]
	public C_Level m_currentLevel;
	public int m_Souznik;
	/// <summary>
	/// True while the level description is on screen; the first press during that time only hides
	/// it.
	/// </summary>
	private bool m_DescNow;
	public bool m_pauseNow;
	/// <summary>
	/// Upper limit on busy doors: a new enemy spawns only while fewer doors than this are marked
	/// isBusy. f_TimerDoor raises it over time.
	/// </summary>
	private int m_doorForOpen;
	public bool m_tutor;

	public GameObject m_bonusGreen, m_bonusRed;
	public GameObject m_wrongPipe1, m_wrongPipe2;
	public GameObject m_wrongPress;

	/// <summary>
	/// Index into enemys for the next spawn. Update overwrites it on every tick before it is used.
	/// </summary>
	public int number_enemy;
	/// <summary>
	/// Door picked on the current spawn tick, always in the range 0 to 2.
	/// </summary>
	private int number_door = -1;
	private Ray ray;
	private RaycastHit2D hit;
	private Vector3 lastMousePos; 
	private Vector3 touchDelta;
	private Vector3 newMousePos;

	public float delta_uskoritel_respawn = 0.5f;
	/// <summary>
	/// Static, so every round inherits these values until f_StartGame resets them. shot is set back
	/// to true each time the hit-mark coroutine ends.
	/// </summary>
	public static bool m_pressReady = true, m_pumpReady = true, shot = true;

	/// <summary>
	/// Raised while the fire or ice effect is active, and cleared only when the glass finishes
	/// moving up.
	/// </summary>
	public static bool fire_around, froze_around;
	/// <summary>
	/// While either generate flag is set, Update does not spawn anything. Both are set when fire or
	/// freeze is triggered.
	/// </summary>
	public static bool froze_around_generate;
	public static bool fire_around_generate;

	public GameObject glass;
	public bool glass_act;
	public float smoofing_glass = 10f;
	public GameObject fire;
	public GameObject ice;
	public GameObject fire_button;
	public GameObject fire_button1;
	public GameObject fire_button2;
	public GameObject ice_button;
	public GameObject ice_button1;
	public GameObject ice_button2;
	private bool active_fire_b, active_ice_b;

	/// <summary>
	/// Counter shared by every spawn. It is incremented before each instance is created and then
	/// copied into that instance's id.
	/// </summary>
	public static int id_for_all = 0;
	public static float cash = 0;
	/// <summary>
	/// Time.time of the last spawn tick; Update runs the next tick once t_multipl seconds have
	/// passed.
	/// </summary>
	private float m_time;
	private float max_creation;
	/// <summary>
	/// Seconds between spawn ticks. Each tick takes off 0.03 while the value is above max_creation,
	/// so ten ticks take 1.0 down to 0.7.
	/// </summary>
	private float t_multipl = 1f;

	public GameObject shot_miss;

	/// <summary>
	/// Pickups collected towards the next fire or freeze charge. At three, the counter goes back to
	/// zero and the matching button is enabled.
	/// </summary>
	private int count_fire;
	private int count_froze;
	/// <summary>
	/// Stop the pickup counters while a charge is ready and unused; pressing the fire or freeze
	/// button sets them true again.
	/// </summary>
	private bool froze_action = true, fire_action = true;

	/// <summary>
	/// Its localScale.x serves as the health fraction: 1 is full, 0 or less ends the round, and
	/// x*100 is compared with the level's health limit for a star.
	/// </summary>
	public GameObject health;
	public GameObject blood;
	public GameObject pistolet;
	public ParticleSystem muzzle;

	public TextMesh m_textCounter;
	public bool access_shot = true;
	public bool active_weapon = true;
	/// <summary>
	/// Blocks the shot on release for the press that dismissed the description; the next press sets
	/// it back to true.
	/// </summary>
	private bool dostup = true;
	public static bool client_die;
	public static bool lose;
	private RaycastHit hit1;

	public AudioSource shot_s;
	public AudioSource fon1;
	public AudioSource fon2;
	public AudioSource freze;
	public AudioSource hurt;
	public AudioSource fire_s;
	public AudioSource power_pick;
	public AudioSource teleport;
	public AudioSource glass_s;
	public AudioSource water;
	public AudioSource heavy_hit;
	public AudioSource shot_mis;
	public AudioSource shot_client;
	public AudioSource drag_charge;
	public AudioSource press_charge;
	public AudioSource wrong_shot;

	//Кнопки
	public GameObject mh_btnPause;
	
	#region Public

	/// <summary>
	/// Resets everything for a new round. StopAllCoroutines first ends any spawn or respawn
	/// coroutines still waiting, and since those would have set create_access back to true, the
	/// flags are set to true by hand further down.
	/// </summary>
	public void f_StartGame () {
		StopAllCoroutines ();
		C_StartGoogle.f_InterStart ();

		// Refills the first-spawn list only on tutorial levels; on other levels the list keeps
		// whatever it already held.
		if (C_Map.instance.m_currentLevel.m_tutor) {
			instance.ml_firstMob.Clear();
			instance.ml_firstMob.Add("fluid");
			instance.ml_firstMob.Add("simple_bandit");
			instance.ml_firstMob.Add("souznik");
			instance.ml_firstMob.Add("heavy_bandit");
		}

		m_tutor = false;
		mh_btnPause.SetActive(false);
		m_DescNow = true;
		m_pauseNow = false;
		m_currentLevel = C_Map.instance.m_currentLevel;

		// Copies the level's respawn delays onto the pickup prefabs, so each new instance waits
		// that long before another of its type can spawn.
		enemys [6].GetComponent<C_PowerUp_Health>().respawn_time = m_currentLevel.m_respawnMedkit;
		enemys [5].GetComponent<C_PowerUp_Fire>().respawn_time = m_currentLevel.m_respawFire;
		enemys [4].GetComponent<C_PowerUp>().respawn_time = m_currentLevel.m_respawnFreez;
		number_enemy = Random.Range (0, enemys.Count);
		// Random.Range with ints excludes the maximum, so this yields 0, 1 or 2.
		number_door = Random.Range (0, 3);
		ice_button.GetComponent<BoxCollider2D>().enabled = false;
		fire_button.GetComponent<BoxCollider2D>().enabled = false;

		C_Fluid.create_access = true;
		C_SimpleBandit.create_access = true;
		C_HeavyBandit.create_access = true;
		C_Souznik.create_access = true;
		C_PowerUp_Health.create_access = true;
		C_PowerUp.create_access = true;
		C_PowerUp_Fire.create_access = true;
		C_Blood.yushka = false;
		C_Blood.yushka1 = true;

		cash = 0f;
		m_textCounter.text = "0";
		m_Souznik = 0;

		m_pumpReady = true;
		m_pressReady = true;
		count_fire = 0;
		count_froze = 0;
		fire_around = false;
		froze_around = false;
		froze_around_generate = false;
		fire_around_generate = false;
		froze_action = true;
		fire_action = true;
		lose = false;
		client_die = false;

		// GameObject.Find returns only active objects, so a warning that is already hidden comes
		// back null and is skipped.
		GameObject temp = GameObject.Find ("wrong_kill");
		if (temp != null) {
			temp.SetActive (false);
		}

		temp = GameObject.Find ("wrong_kill2");
		if (temp != null) {
			temp.SetActive (false);
		}

		temp = GameObject.Find ("wrong_kill3");
		if (temp != null) {
			temp.SetActive (false);
		}

		health.transform.localScale = Vector3.one;
		// Frees every door, including doors still marked from the previous round.
		for (int i = 0; i < enter_doors.Count; i++) {
			enter_doors [i].GetComponent<C_Door> ().isBusy = false;
			enter_doors [i].GetComponent<C_Door> ().isBusy_froze = false;
		}

		// With doors 0 and 2 marked busy, tutorial spawns can only use door 1.
		if (m_currentLevel.m_tutor) {
			enter_doors[0].GetComponent<C_Door> ().isBusy = true;
			enter_doors[2].GetComponent<C_Door> ().isBusy = true;
		}

		fire_button.GetComponent<SpriteRenderer> ().enabled = false;
		fire_button1.GetComponent<SpriteRenderer> ().enabled = false;
		fire_button2.GetComponent<SpriteRenderer> ().enabled = false;

		ice_button.GetComponent<SpriteRenderer> ().enabled = false;
		ice_button1.GetComponent<SpriteRenderer> ().enabled = false;
		ice_button2.GetComponent<SpriteRenderer> ().enabled = false;
		
		pistolet.SetActive (true);
		ml_descrLevel [0].text = m_currentLevel.m_Star1;
		ml_descrLevel [1].text = m_currentLevel.m_Star2;
		ml_descrLevel [2].text = m_currentLevel.m_Star3;
		ml_descrLevel [4].text = C_Map.instance.m_currentPlanet.m_namePlanet;
		ml_descrLevel [5].text = m_currentLevel.m_nameBranch;
		for (int i = 0; i < ml_descrLevel.Count; i++) {
			ml_descrLevel[i].gameObject.SetActive(true);
		}
		
		// Started by name so that StopCoroutine with the same string can stop an earlier run.
		StopCoroutine("f_TimerDoor");
		StartCoroutine("f_TimerDoor");
	}
	
	/// <summary>
	/// Hides the description and sets C_Map's m_startGame, which Update checks before it runs any
	/// gameplay.
	/// </summary>
	private void f_HideDescr () {
		for (int i = 0; i < ml_descrLevel.Count; i++) {
			ml_descrLevel[i].gameObject.SetActive(false);
		}

		C_Map.instance.m_startGame = true;
		m_DescNow = false;
		mh_btnPause.SetActive (true);
	}

	/// <summary>
	/// Clearing m_tutor lets f_Generate_Enemys create new spawns again.
	/// </summary>
	public void f_PistolEnable () {
		pistolet.SetActive (true);
		m_tutor = false;
		if(AdmobManager.Instance != null)
			AdmobManager.Instance.ShowBanner();
	}
	
	#endregion
	
	#region MonoBehaviour
	
	// Use this for initialization
	private void Awake () {
		instance = this;
	}
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// While paused, the star texts are refreshed and shown each frame. The loop stops one
		// short of the list's end, so the last entry stays as it is.
		if (m_pauseNow) {
			ml_descrLevel[0].text = m_currentLevel.m_Star1;
			ml_descrLevel[1].text = m_currentLevel.m_Star2;
			ml_descrLevel[2].text = m_currentLevel.m_Star3;
			for (int i = 0; i < ml_descrLevel.Count - 1; i++) {
				ml_descrLevel[i].gameObject.SetActive(true);
			}
			return;
		}

		// The press that dismisses the description does not count as a shot: dostup is cleared, so
		// the release of the same press is ignored.
		if (m_DescNow && Input.GetMouseButtonDown (0)) {
			f_HideDescr();
			dostup = false;
			return;
		}

		if (!C_Map.instance.m_startGame) {
			return;
		} else { 
			f_HideDescr ();
		}

		//проигрыш или победа
		if (health.transform.localScale.x <= 0 || client_die || cash > C_Map.instance.m_currentLevel.m_summa) {
			// Setting lose stops spawning below and blocks shots and swipes in f_ActionController.
			lose = true;
			mh_btnPause.SetActive(false);
			C_Map.instance.m_currentLevel.m_GetStars = 0;
			
			//Получение звездочек
			if (cash > C_Map.instance.m_currentLevel.m_summa) {
				C_Map.instance.m_currentLevel.m_GetStars ++;
				
				if (health.transform.localScale.x*100 > C_Map.instance.m_currentLevel.m_limitHealth) {
					C_Map.instance.m_currentLevel.m_GetStars ++;
				}
                
                if (m_Souznik <= C_Map.instance.m_currentLevel.m_Souznik) {
                    C_Map.instance.m_currentLevel.m_GetStars ++;
                }
			}

            C_Blood.yushka = false;
            C_Blood.yushka1 = true;
            pistolet.SetActive(false);

			if (cash > C_Map.instance.m_currentLevel.m_summa) {
				C_Map.instance.f_WinMenu();
			} else {
				C_Map.instance.f_LoseMenu(client_die);
			}
			
			C_Map.instance.f_SaveGame();
		}

        if (!fire_around_generate && !froze_around_generate && !lose) {
            // One spawn tick every t_multipl seconds. A tick is skipped entirely if the randomly
            // chosen door is busy.
            if (m_time + t_multipl < Time.time)	{
				
				number_door = Random.Range(0, 3);

				if (t_multipl > max_creation) {
					t_multipl -= 0.03f;
				}

				m_time = Time.time;

				if (!enter_doors[number_door].GetComponent<C_Door>().isBusy) {

					// Sets the door animator's "open" to false just before choosing what comes
					// through that door.
					enter_doors[number_door].transform.FindChild("gar_door_closed").GetComponent<Animator>().SetBool("open", false);

					// Default index used when the roll is above every threshold in ml_mobsChance.
					number_enemy = 3;

					// rn is in the range 1 to 99. The first index whose threshold is greater than
					// rn wins. With thresholds {30, 60, 80}, rn = 45 picks index 1 and rn = 90
					// keeps the default of 3.
					int rn = Random.Range(1, 100);

					for (int i = 0; i < m_currentLevel.ml_mobsChance.Count; i++) {
						if (rn < m_currentLevel.ml_mobsChance[i]) {
							number_enemy = i; break;
						}
					}

					// The pickups are tried on every tick that finds a free door. Each coroutine
					// does nothing while its type's create_access is false.
					StartCoroutine (f_Generate_Enemys (4, 0));	//заморозка
					StartCoroutine (f_Generate_Enemys (5, 0));	//огонь
					StartCoroutine (f_Generate_Enemys (6, 0));	//аптечка
					
					// Counts the doors that are currently busy. An enemy spawns only while that
					// count is below m_doorForOpen.
					int number = 0;
					for (int k = 0; k < enter_doors.Count; k++) {
						if (enter_doors[k].GetComponent<C_Door>().isBusy) {
							number += 1;
						}
					}

					if (number < m_doorForOpen) {
						StartCoroutine(f_Generate_Enemys (number_enemy, number_door));
					}
				}
			}
		}
		
		f_ActionController ();

	}
	
	#endregion
	
	#region Other
	/// <summary>
	/// Outside the tutorial, the busy-door limit goes from 1 to 2 to 3 at three-second steps. In
	/// the tutorial it is 3 after one frame.
	/// </summary>
	IEnumerator f_TimerDoor () {

		if (m_currentLevel.m_tutor) {
			yield return null;
			m_doorForOpen = 3;
		} else {
			m_doorForOpen = 1;
			yield return new WaitForSeconds(3f);
			m_doorForOpen = 2;
			yield return new WaitForSeconds(3f);
			m_doorForOpen = 3;
		}
	}

	/// <summary>
	/// Picks a branch by matching the prefab name. Each enemy branch marks the door busy, takes the
	/// type's create_access lock, gives the instance the next id and door, starts the freeze check
	/// for the door, and releases the lock after the instance's respawn_time. The parameters hide
	/// the fields of the same names.
	/// </summary>
	IEnumerator f_Generate_Enemys (int number_enemy, int number_door) {
		if (enemys[number_enemy].name == "Fluid") {
			if (C_Fluid.create_access && !m_tutor) {
				enter_doors[number_door].GetComponent<C_Door>().isBusy = true;
				C_Fluid.create_access = false;
				id_for_all++;
				
				var gmo = Instantiate (enemys [number_enemy], enemys [number_enemy].transform.position, Quaternion.identity) as GameObject;

				// Only door values 0, 1 and 2 are copied to the instance; any other value leaves
				// the component's number_door as it is.
				if (number_door == 0) {
					gmo.transform.GetChild (0).GetComponent<C_Fluid> ().number_door = 0;
				} else 
				if (number_door == 1) {
					gmo.transform.GetChild (0).GetComponent<C_Fluid> ().number_door = 1;
				} else 
				if (number_door == 2) {
					gmo.transform.GetChild (0).GetComponent<C_Fluid> ().number_door = 2;
				}

				gmo.transform.GetChild (0).GetComponent<C_Fluid> ().id = id_for_all;
				gmo.SetActive (true);

				StartCoroutine(f_DestrFroze(gmo.transform.GetChild (0).GetComponent<C_Fluid> ().number_door));

				// First fluid in the tutorial: it sets m_tutor, which stops all spawning, attaches
				// arrow 1, and raises life_time to 1000 so the fluid stays until it is dealt with.
				if (ml_firstMob.Contains("fluid")) {
					m_tutor = true;
					GameObject _tutor = Instantiate(ml_arrow[1], gmo.transform.position, ml_arrow[1].transform.localRotation) as GameObject;
					gmo.GetComponentInChildren<C_Fluid> ().life_time = 1000f;
					_tutor.transform.parent = gmo.transform;
					gmo.GetComponentInChildren<C_Fluid> ().m_arrowTutor = _tutor;
				}
				
				// The delay is read from this instance, so a respawn_time set on the prefab or at
				// spawn decides when the next fluid may appear.
				yield return new WaitForSeconds (gmo.transform.GetChild (0).GetComponent<C_Fluid> ().respawn_time);
				C_Fluid.create_access = true;
			}
		} else {
			if (enemys[number_enemy].name == "Simple_bandit") {
				if (C_SimpleBandit.create_access && !m_tutor) {
					enter_doors[number_door].GetComponent<C_Door>().isBusy = true;
					C_SimpleBandit.create_access = false;
					id_for_all++;
					
					var gmo = Instantiate (enemys [number_enemy], enemys [number_enemy].transform.position, Quaternion.identity) as GameObject;
					if (number_door == 0) {
						gmo.transform.GetChild (1).GetComponent<C_SimpleBandit> ().number_door = 0;
					} else 
					if (number_door == 1) {
						gmo.transform.GetChild (1).GetComponent<C_SimpleBandit> ().number_door = 1;
					} else 
					if (number_door == 2) {
						gmo.transform.GetChild (1).GetComponent<C_SimpleBandit> ().number_door = 2;
					}
					gmo.transform.GetChild (1).GetComponent<C_SimpleBandit> ().id = id_for_all;
					
					// Sets the bandit's starting count_shot. _chance is in the range 1 to 99, and
					// the first threshold above it at index i gives 2 - i, with 0 as the default.
					// With thresholds {10, 40}, a roll of 25 matches at i = 1, so count_shot is 1.
					int _cherep = 0;
					int _chance = Random.Range (1, 100);
					for (int i = 0; i < m_currentLevel.ml_mobsChanceSimple.Count; i++) 
						if (_chance < m_currentLevel.ml_mobsChanceSimple[i]) { _cherep = (2 - i); break; }
					
					gmo.transform.GetChild (1).GetComponent<C_SimpleBandit> ().count_shot = _cherep;
					
					gmo.SetActive (true);
					
					StartCoroutine(f_DestrFroze(gmo.transform.GetChild (1).GetComponent<C_SimpleBandit> ().number_door));

					// The simple bandit has no tutorial arrow; its first spawn only takes its name
					// off the list.
					if (ml_firstMob.Contains("simple_bandit")) {
						ml_firstMob.Remove("simple_bandit");
					}

					yield return new WaitForSeconds (gmo.transform.GetChild (1).GetComponent<C_SimpleBandit> ().respawn_time);
					C_SimpleBandit.create_access = true;
				}
			} else {
				if (enemys[number_enemy].name == "Heavy_bandit") {
					if (C_HeavyBandit.create_access && !m_tutor) {
						enter_doors[number_door].GetComponent<C_Door>().isBusy = true;
						C_HeavyBandit.create_access = false;
						id_for_all++;
						
						var gmo = Instantiate (enemys [number_enemy], enemys [number_enemy].transform.position, Quaternion.identity) as GameObject;



						if (number_door == 0) {
							gmo.transform.GetChild (0).GetComponent<C_HeavyBandit> ().number_door = 0;
						} else 
							if (number_door == 1) {
							gmo.transform.GetChild (0).GetComponent<C_HeavyBandit> ().number_door = 1;
						} else 
							if (number_door == 2) {
							gmo.transform.GetChild (0).GetComponent<C_HeavyBandit> ().number_door = 2;
						}
						gmo.transform.GetChild (0).GetComponent<C_HeavyBandit> ().id = id_for_all;
						
						gmo.SetActive (true);
						
						StartCoroutine(f_DestrFroze(gmo.transform.GetChild (0).GetComponent<C_HeavyBandit> ().number_door));

						// First heavy bandit in the tutorial: it sets m_tutor, attaches arrow 0,
						// and sets KD to 1000.
						if (ml_firstMob.Contains("heavy_bandit")) {
							m_tutor = true;
							GameObject _tutor = Instantiate(ml_arrow[0], gmo.transform.position, ml_arrow[0].transform.localRotation) as GameObject;
							gmo.GetComponentInChildren<C_HeavyBandit> ().KD = 1000f;
							_tutor.transform.parent = gmo.transform;
							gmo.GetComponentInChildren<C_HeavyBandit> ().m_arrowTutor = _tutor;
						}

						yield return new WaitForSeconds (gmo.transform.GetChild (0).GetComponent<C_HeavyBandit> ().respawn_time);
						C_HeavyBandit.create_access = true;
					}
				} else {
					if (enemys[number_enemy].name == "Souznik") {
						if (C_Souznik.create_access && !m_tutor) {
							enter_doors[number_door].GetComponent<C_Door>().isBusy = true;
							C_Souznik.create_access = false;
							id_for_all++;

							var gmo = Instantiate (enemys [number_enemy], enemys [number_enemy].transform.position, Quaternion.identity) as GameObject;
							if (number_door == 0) {
								gmo.transform.GetChild (0).GetComponent<C_Souznik> ().number_door = 0;
							} else 
								if (number_door == 1) {
								gmo.transform.GetChild (0).GetComponent<C_Souznik> ().number_door = 1;
							} else 
								if (number_door == 2) {
								gmo.transform.GetChild (0).GetComponent<C_Souznik> ().number_door = 2;
							}
							gmo.transform.GetChild (0).GetComponent<C_Souznik> ().id = id_for_all;


							gmo.SetActive (true);

							StartCoroutine(f_DestrFroze(gmo.transform.GetChild (0).GetComponent<C_Souznik> ().number_door));

							if (ml_firstMob.Contains("souznik")) {
								m_tutor = true;
								// This arrow is placed at the prefab's own position and then given
								// the prefab's local position under its new parent, not the
								// position of the spawned enemy.
								GameObject _tutor = Instantiate(ml_arrow[2], ml_arrow[2].transform.position, ml_arrow[2].transform.localRotation) as GameObject;
								gmo.GetComponentInChildren<C_Souznik> ().life_time = 1000f;
								_tutor.transform.parent = gmo.transform;
								_tutor.transform.localPosition = ml_arrow[2].transform.localPosition;
								gmo.GetComponentInChildren<C_Souznik> ().m_arrowTutor = _tutor;
							}
							
							yield return new WaitForSeconds (gmo.transform.GetChild (0).GetComponent<C_Souznik> ().respawn_time);
							C_Souznik.create_access = true;
						}
					} else
						if (enemys[number_enemy].name == "freeze") {
						// Here id_for_all advances even when no pickup is created, so ids are not
						// consecutive.
						id_for_all ++;
						
						// A respawn value of 99 or more on the level turns this pickup off.
						if (C_PowerUp.create_access && !m_tutor && m_currentLevel.m_respawnFreez < 99) {
							C_PowerUp.create_access = false;
							
							// The spawn point is at y = 5, on one of two sides chosen by a coin
							// flip (Random.Range(0, 2) returns 0 or 1): x is 2.8 to 3.3 or -2.2 to
							// -1.7.
							Vector3 first = new Vector3 (2.8f + Random.Range (0f, 0.5f), 5f, 0f);
							Vector3 second = new Vector3 (-2.2f + Random.Range (0f, 0.5f), 5f, 0f);
							Vector3 win;
							
							if (Random.Range(0, 2) == 0) {
								win = first;
							} else {
								win = second;
							}
							
							var gmo = Instantiate (enemys [number_enemy], win, Quaternion.identity) as GameObject;
							gmo.GetComponent<C_PowerUp>().id = id_for_all;
						
							gmo.gameObject.SetActive(true);

							
							yield return new WaitForSeconds (gmo.GetComponent<C_PowerUp>().respawn_time);
							C_PowerUp.create_access = true;
						}
					} else if (enemys[number_enemy].name == "fire") {
						id_for_all ++;
						
						if (C_PowerUp_Fire.create_access && !m_tutor && m_currentLevel.m_respawFire < 99) {
							C_PowerUp_Fire.create_access = false;
							
							// The fire pickup subtracts the random offset, so x is 2.3 to 2.8 or
							// -2.7 to -2.2.
							Vector3 first = new Vector3 (2.8f - Random.Range (0f, 0.5f), 5f, 0f);
							Vector3 second = new Vector3 (-2.2f - Random.Range (0f, 0.5f), 5f, 0f);
							Vector3 win;
							
							if (Random.Range(0, 2) == 0) {
								win = first;
							} else {
								win = second;
							}
							var gmo = Instantiate (enemys [number_enemy], win, Quaternion.identity) as GameObject;
							gmo.GetComponent<C_PowerUp_Fire>().id = id_for_all;

							gmo.SetActive(true);

							yield return new WaitForSeconds (gmo.GetComponent<C_PowerUp_Fire>().respawn_time);
							C_PowerUp_Fire.create_access = true;
						}
					} else if (enemys[number_enemy].name == "medkit") {
						id_for_all ++;

						if (C_PowerUp_Health.create_access && !m_tutor && m_currentLevel.m_respawnMedkit < 99) {
							C_PowerUp_Health.create_access = false;
							
							Vector3 first = new Vector3 (2.8f + Random.Range (0f, 0.5f), 5f, 0f);
							Vector3 second = new Vector3 (-2.2f + Random.Range (0f, 0.5f), 5f, 0f);
							Vector3 win;
							
							if (Random.Range(0, 2) == 0) {
								win = first;
							} else {
								win = second;
							}
							
							var gmo = Instantiate (enemys [number_enemy], win, Quaternion.identity) as GameObject;
							gmo.GetComponent<C_PowerUp_Health>().id = id_for_all;

							gmo.SetActive(true);
							
							yield return new WaitForSeconds (gmo.GetComponent<C_PowerUp_Health>().respawn_time);
							C_PowerUp_Health.create_access = true;
						}
					}
				}
			}}
	}

	/// <summary>
	/// Ends the heavy bandit's knockout animation half a second after a hit.
	/// </summary>
	IEnumerator f_finishKnockOut (Animator _anim) {
		yield return new WaitForSeconds (0.5f);
		_anim.SetBool("knockout", false);
	}
	
	/// <summary>
	/// A press records the start position and takes a 2D raycast at that point. The release
	/// measures vertical movement: less than 30 pixels either way is a tap that acts on whatever
	/// the press hit, more than 30 up is a pump swipe, and more than 30 down is a press swipe. A
	/// movement of exactly ±30 does nothing.
	/// </summary>
	void f_ActionController () {
		if(Input.GetMouseButtonDown(0)) {
			lastMousePos = Input.mousePosition;
			touchDelta = Vector3.zero;
			dostup = true;
			
			// The hit target is fixed at press time. The release uses this stored hit, not what is
			// under the finger when it lifts.
			hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		} else if(Input.GetMouseButtonUp(0) && !lose && dostup) {
			newMousePos = Input.mousePosition;
			touchDelta = newMousePos - lastMousePos;
			
			
			if (touchDelta.y < 30f && touchDelta.y > -30f) {
				if (hit.collider != null) {
					if (hit.collider.tag == "enemy_heavy") {
						// Hitting a heavy bandit sets its KD back to m_startKD, stops its firing
						// sounds and plays the knockout animation.
						hit.collider.GetComponent<C_HeavyBandit>().KD = hit.collider.GetComponent<C_HeavyBandit>().m_startKD;

						hit.collider.GetComponent<Animator> ().SetBool ("knockout", true);
						// Stopping the earlier knockout timer by name means a rapid second hit
						// gets a full 0.5 s again.
						StopCoroutine("f_finishKnockOut");
						StartCoroutine("f_finishKnockOut", hit.collider.GetComponent<Animator>());
						hit.collider.GetComponent<C_HeavyBandit>().shot_s.Stop();
						hit.collider.GetComponent<C_HeavyBandit>().enemy_shoot.Stop();
						heavy_hit.Play();

						f_shot ();

						if (shot) {
							StartCoroutine (f_shot_muzzle (hit.collider.gameObject, hit.collider.gameObject.GetComponent<C_HeavyBandit> ().local_id));
						}
					} else	if (hit.collider.tag == "enemy_simple") {
						hurt.Play();
						f_shot ();

						StartCoroutine (f_shot_muzzle (hit.collider.gameObject, hit.collider.gameObject.GetComponent<C_SimpleBandit> ().local_id));
					} else  if (hit.collider.tag == "enemy_fluid") {
						// Hitting a fluid sets its life_time back to m_startLifeTime and plays its
						// knockout state.
						hit.collider.GetComponent<C_Fluid> ().life_time = hit.collider.GetComponent<C_Fluid> ().m_startLifeTime;
						hit.collider.GetComponentInChildren<Animator> ().Play ("fluid_knock_out");
						water.Play();

						f_shot ();

						if (shot) {
							StartCoroutine (f_shot_muzzle (hit.collider.gameObject, hit.collider.gameObject.GetComponent<C_Fluid> ().local_id));
						}
					} else if (hit.collider.tag == "souznik") {

						// The souznik counts as shot only if the tap also moved less than 5 pixels
						// sideways. Its collider is then switched off so it cannot be hit again.
						if(touchDelta.x < 5f && touchDelta.x > -5f) {
							hit.collider.gameObject.GetComponent<PolygonCollider2D> ().enabled = false;
							shot_client.Play();
							f_shot ();
							
							if (shot) {
								StartCoroutine (f_shot_muzzle (hit.collider.gameObject, hit.collider.gameObject.GetComponent<C_Souznik>().local_id));
							}
						}
					} else if (hit.collider.tag == "fire") {
						power_pick.Play();

						// The third pickup enables the button and sets fire_action false, so
						// further pickups play a sound and vanish but add nothing until the button
						// is used.
						if (fire_action) {
							count_fire ++;
						}
						
						// The button sprite moves through the stages as pickups are collected:
						// base, then button2, then button1, then base again, now with its collider
						// enabled.
						if (count_fire == 1) {
							fire_button.GetComponent<SpriteRenderer> ().enabled = false;
							fire_button2.GetComponent<SpriteRenderer> ().enabled = true;
							
						} else if (count_fire == 2){
							fire_button2.GetComponent<SpriteRenderer> ().enabled = false;
							fire_button1.GetComponent<SpriteRenderer> ().enabled = true;
						} else if (count_fire == 3) {
							fire_action = false;
							fire_button1.GetComponent<SpriteRenderer> ().enabled = false;
							fire_button.GetComponent<SpriteRenderer> ().enabled = true;
							fire_button.GetComponent<BoxCollider2D>().enabled = true;
							fire_button.GetComponent<SpriteRenderer> ().color = new Color (255f, 255f, 255f, 255f);
							count_fire = 0;
						}
						
						Destroy (hit.collider.gameObject);
					} else if (hit.collider.tag == "froze") {
						power_pick.Play();

						if (froze_action) {
							count_froze ++;
						}
						
						if (count_froze == 1) {
							ice_button.GetComponent<SpriteRenderer> ().enabled = false;
							ice_button2.GetComponent<SpriteRenderer> ().enabled = true;
							
						} else if (count_froze == 2){
							ice_button2.GetComponent<SpriteRenderer> ().enabled = false;
							ice_button1.GetComponent<SpriteRenderer> ().enabled = true;
						} else if (count_froze == 3) {
							froze_action = false;
							ice_button1.GetComponent<SpriteRenderer> ().enabled = false;
							ice_button.GetComponent<SpriteRenderer> ().enabled = true;
							ice_button.GetComponent<BoxCollider2D>().enabled = true;
							ice_button.GetComponent<SpriteRenderer> ().color = new Color (255f, 255f, 255f, 255f);
							count_froze = 0;
						}
						
						Destroy (hit.collider.gameObject);
					}
					
					
					else if (hit.collider.tag == "health") {
						power_pick.Play();

						// A medkit adds 0.5 health, capped at 1: 0.3 becomes 0.8, and 0.7 becomes
						// 1.0.
						if (health.transform.localScale.x + 0.5f <= 1f) {
							health.transform.localScale += new Vector3 (0.5f, 0f, 0f);
						} else {
							health.transform.localScale = new Vector3 (1f, 1f, 1f);
						}
						
						Destroy (hit.collider.gameObject);
					} else if (hit.collider.tag == "fire_b") {
						fire_action = true;
						StartCoroutine (f_Fire());
						if (ice_button.GetComponent<BoxCollider2D>().enabled == true) {
							ice_button.GetComponent<BoxCollider2D>().enabled = false;
							active_ice_b = true;
						}
					} else if (hit.collider.tag == "freeze_b") {
						froze_action = true;
						StartCoroutine (f_Frozen ());
						if (fire_button.GetComponent<BoxCollider2D>().enabled == true) {
							fire_button.GetComponent<BoxCollider2D>().enabled = false;
							active_fire_b = true;
						}
					}
				} else {
					// A tap on empty space still aims the pistol and shows the miss mark through
					// f_shot_miss.
					muzzle.Stop();

					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					// Aiming uses a 3D physics raycast. A point left of x = 0 sets the z angle to
					// |angle + 3|, a point to the right sets it to |angle + 177|, and a point
					// exactly at 0 leaves the pistol as it is.
					if (Physics.Raycast (ray, out hit1, Mathf.Infinity)) {
						if (hit1.point.x < 0f) {
							float angle = Vector3.Angle (pistolet.transform.position, hit1.point - pistolet.transform.position);
							pistolet.gameObject.transform.eulerAngles = new Vector3 (pistolet.gameObject.transform.eulerAngles.x,pistolet.gameObject.transform.eulerAngles.y, Mathf.Abs(angle + 3f));
						}

						if (hit1.point.x > 0f) {
							float angle = Vector3.Angle (pistolet.transform.position, pistolet.transform.position - hit1.point);
							pistolet.gameObject.transform.eulerAngles = new Vector3 (pistolet.gameObject.transform.eulerAngles.x,pistolet.gameObject.transform.eulerAngles.y, Mathf.Abs(angle + 177f));
						}
					}

					muzzle.Play();
					StartCoroutine (f_shot_miss ());
				}
			} else if (touchDelta.y > 30f) {
				// A swipe that comes while the pump or press is not ready causes the error sound,
				// a vibration and the warning objects.
				if (!m_pumpReady) {
					wrong_shot.Play();
					Handheld.Vibrate ();
					m_wrongPipe1.SetActive (true);
					m_wrongPipe2.SetActive (true);
				} 
			} else if (touchDelta.y < -30f) {
				if (!m_pressReady) {
					wrong_shot.Play();
					Handheld.Vibrate ();
					m_wrongPress.SetActive (true);
				} 
			}
		}
	}
	
	/// <summary>
	/// Plays the shot sound, turns the pistol towards the touch with the same angle rule as a miss,
	/// and restarts the muzzle particles.
	/// </summary>
	void f_shot () {
		muzzle.Stop();
		shot_s.Play();

		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast (ray, out hit1, Mathf.Infinity)) {
			if (hit1.point.x < 0f) {
				float angle = Vector3.Angle (pistolet.transform.position, hit1.point - pistolet.transform.position);
				pistolet.gameObject.transform.eulerAngles = new Vector3 (pistolet.gameObject.transform.eulerAngles.x,pistolet.gameObject.transform.eulerAngles.y, Mathf.Abs(angle + 3f));
			}

			if (hit1.point.x > 0f) {
				float angle = Vector3.Angle (pistolet.transform.position, pistolet.transform.position - hit1.point);
				pistolet.gameObject.transform.eulerAngles = new Vector3 (pistolet.gameObject.transform.eulerAngles.x,pistolet.gameObject.transform.eulerAngles.y, Mathf.Abs(angle + 177f));
			}
		}
		muzzle.Play();
	}

	/// <summary>
	/// Moves the glass down to y = 2.54 at smoofing_glass units per second and stops within 0.05.
	/// At 10 units per second and 60 frames per second, each step is about 0.17.
	/// </summary>
	IEnumerator f_GlassDown () {
		glass_s.Play();
		while (Vector3.Distance (glass.transform.position, new Vector3(glass.transform.position.x, 2.54f, glass.transform.position.z)) > 0.05f) {
			glass_act = true;

			glass.transform.position = Vector3.MoveTowards(glass.transform.position, new Vector3(glass.transform.position.x, 2.54f, glass.transform.position.z) , smoofing_glass * Time.deltaTime);

			yield return null;
		}

		if (Vector3.Distance(glass.transform.position, new Vector3(glass.transform.position.x, 2.54f, glass.transform.position.z)) < 0.05f) {
			glass_act = true;
		}
	}

	/// <summary>
	/// One second after a spawn, if the door is marked frozen, plays the door's freeze sound,
	/// destroys the object the door holds and clears the flag.
	/// </summary>
	IEnumerator f_DestrFroze (int number_door) {
		yield return new WaitForSeconds (1f);
		if (enter_doors [number_door].GetComponent<C_Door> ().isBusy_froze) {
			enter_doors [number_door].GetComponent<C_Door> ().freeze.Play();
			Destroy (enter_doors [number_door].GetComponent<C_Door> ().gmo);
			enter_doors [number_door].GetComponent<C_Door> ().isBusy_froze = false;
		}

	}

	/// <summary>
	/// Moves the glass back up to y = 10.99, which takes about 0.85 s from the lowered height at 10
	/// units per second. On arrival it restores the other button and clears all the fire and freeze
	/// flags, so spawning starts again.
	/// </summary>
	IEnumerator f_GlassUp () {
		glass_s.Play();
		while (Vector3.Distance (glass.transform.position, new Vector3(glass.transform.position.x, 10.99f, glass.transform.position.z)) > 0.05f) {
			glass.transform.position = Vector3.MoveTowards(glass.transform.position, new Vector3(glass.transform.position.x, 10.99f, glass.transform.position.z) , smoofing_glass * Time.deltaTime);

			yield return null;
		}

		if (Vector3.Distance(glass.transform.position, new Vector3(glass.transform.position.x, 10.99f, glass.transform.position.z)) < 0.05f) {
			glass_act = false;
			f_ActiveFireFrozeButt();
			fire_around = false;
			froze_around = false;
			fire_around_generate = false;
			froze_around_generate = false;
		}
	}

	/// <summary>
	/// The generate flag is set at once so that spawning pauses while the glass comes down. The
	/// fire effect starts after 1 s and runs for 3 s, and then the glass goes back up.
	/// </summary>
	IEnumerator f_Fire () {
		fire_around_generate = true;
		fire_button.GetComponent<BoxCollider2D>().enabled = false;
		fire_button.GetComponent<SpriteRenderer> ().color = new Color (0.10204081f, 0.10204081f, 0.10204081f, 255f);
		StartCoroutine (f_GlassDown());
		yield return new WaitForSeconds (1f);
		fire_s.Play();
		fire.SetActive (true);
		fire.GetComponent<ParticleSystem>().Play();
		fire_around = true;
		C_SimpleBandit.make_fire = true;
		
		yield return new WaitForSeconds (3f);
		fire.SetActive (false);
		StartCoroutine (f_GlassUp());
	}
	
	IEnumerator f_Frozen () {
		froze_around_generate = true;
		ice_button.GetComponent<BoxCollider2D>().enabled = false;
		ice_button.GetComponent<SpriteRenderer> ().color = new Color (0.10204081f, 0.10204081f, 0.10204081f, 255f);
		StartCoroutine (f_GlassDown());
		yield return new WaitForSeconds (1f);
		freze.Play();
		ice.SetActive (true);
		ice.GetComponent<ParticleSystem>().Play();
		froze_around = true;
		C_SimpleBandit.make_froze = true;
		
		yield return new WaitForSeconds (3f);
		ice.SetActive (false);
		StartCoroutine (f_GlassUp());
	}

	/// <summary>
	/// Turns back on the button that the last fire or freeze turned off. Because of the else-if,
	/// only one button is restored per call.
	/// </summary>
	void f_ActiveFireFrozeButt () {
		if (active_fire_b) {
			fire_button.GetComponent<BoxCollider2D>().enabled = true;
			active_fire_b = false;
		} else if (active_ice_b) {
			ice_button.GetComponent<BoxCollider2D>().enabled = true;
			active_ice_b = false;
		}
	}



	/// <summary>
	/// Shows the hit mark at the touch point on the target for 0.2 s and adds damage by type id.
	/// Heavy bandits (id 0) count unless bullet_imunitet is set. A frozen simple bandit (id 1)
	/// jumps straight to hp. A fluid (id 2) counts only when frozen. A souznik (id 3) always
	/// counts.
	/// </summary>
	IEnumerator f_shot_muzzle (GameObject gmo, int id) {
		gmo.transform.Find ("mark").position = new Vector3 (Camera.main.ScreenPointToRay (Input.mousePosition).origin.x, Camera.main.ScreenPointToRay (Input.mousePosition).origin.y, 0f);
		
		gmo.transform.Find ("mark").GetComponent<SpriteRenderer> ().enabled = true;
		gmo.transform.Find ("mark").GetComponent<Animator> ().SetBool ("hit", true);

		if (gmo != null) {
			if (id == 0) {
				if (!gmo.GetComponent<C_HeavyBandit>().bullet_imunitet) {
					gmo.GetComponent<C_HeavyBandit>().count_shot++;
				}
			} else if (id == 1) {
				if (gmo.GetComponent<C_SimpleBandit>().is_froze) {
					gmo.GetComponent<C_SimpleBandit>().count_shot = gmo.GetComponent<C_SimpleBandit>().hp;
				} else {
					gmo.GetComponent<C_SimpleBandit>().count_shot++;
				}
			} else if (id == 2) {
				if (gmo.GetComponent<C_Fluid>().is_froze) {
					gmo.GetComponent<C_Fluid>().count_shot++;
				}
			} else if (id == 3) {
				gmo.GetComponent<C_Souznik>().count_shot++;
			}
		}
		
		yield return new WaitForSeconds (0.2f);

		if (gmo != null) {
			gmo.transform.Find ("mark").GetComponent<Animator> ().SetBool ("hit", false);
			gmo.transform.Find ("mark").GetComponent<SpriteRenderer> ().enabled = false;
		}

		// Sets the static shot flag back to true once the mark is hidden.
		shot = true;
	}

	/// <summary>
	/// Places the shared miss mark one unit beyond the touch ray's origin and shows it for 0.2 s,
	/// after the pistol has been aimed.
	/// </summary>
	IEnumerator f_shot_miss () {
		shot_s.Play();
		muzzle.Stop();
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		if (Physics.Raycast (ray, out hit1, Mathf.Infinity)) {
			if (hit1.point.x < 0f) {
				float angle = Vector3.Angle (pistolet.transform.position, hit1.point - pistolet.transform.position);
				pistolet.gameObject.transform.eulerAngles = new Vector3 (pistolet.gameObject.transform.eulerAngles.x,pistolet.gameObject.transform.eulerAngles.y, Mathf.Abs(angle + 3f));
			}

			if (hit1.point.x > 0f) {
				float angle = Vector3.Angle (pistolet.transform.position, pistolet.transform.position - hit1.point);
				pistolet.gameObject.transform.eulerAngles = new Vector3 (pistolet.gameObject.transform.eulerAngles.x,pistolet.gameObject.transform.eulerAngles.y, Mathf.Abs(angle + 177f));
			}
		}

		muzzle.Play();
		shot_mis.Play();
		shot_miss.transform.position = new Vector3(ray.origin.x, ray.origin.y, ray.origin.z + 1f);

		shot_miss.transform.Find ("mark").GetComponent<SpriteRenderer> ().enabled = true;
		shot_miss.transform.Find ("mark").GetComponent<Animator> ().SetBool ("hit", true);
		yield return new WaitForSeconds (0.2f);
		shot_miss.transform.Find ("mark").GetComponent<SpriteRenderer> ().enabled = false;
		shot_miss.transform.Find ("mark").GetComponent<Animator> ().SetBool ("hit", false);
	}
	#endregion
    
}
