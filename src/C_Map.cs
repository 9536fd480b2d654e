/*
 * Drives the menu and planet-map screens: each left click raycasts against layer 5, and the tag of
 * the hit collider picks one action, such as opening a planet's level panels, starting a level,
 * pausing or paging between planet systems. Planets sit in ml_planet in unlock order and are
 * grouped four per entry of ml_planetSystem, only one of which is active at a time. m_idPlanet
 * marks the furthest unlocked planet. f_disableMarker advances it when star totals allow and
 * refreshes markers and labels, while f_SaveGame and f_LoadSavedGame keep per-level stars in
 * PlayerPrefs. Other classes reach it through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C_Map : MonoBehaviour {
	Ray m_ray;
	RaycastHit m_rayCast;
	
	/// <summary>
	/// Level panel prefab that C_Planet.f_Choose instantiates once per level of the chosen planet.
	/// </summary>
	public GameObject mh_panel;
	/// <summary>
	/// Set when a level panel or next_level is clicked; f_WinMenu reads its stars and
	/// C_Planet.f_NextLevel looks it up in its own level list.
	/// </summary>
	[HideInInspector]
	public C_Level m_currentLevel;

	public GameObject mh_game;
	public GameObject mh_map;

	public bool m_startGame;

	[HideInInspector]
	public C_Planet m_currentPlanet;
	/// <summary>
	/// Ordered list of every planet; this order fixes both the unlock sequence and the layout of
	/// the save string.
	/// </summary>
	public List<C_Planet> ml_planet = new List<C_Planet> ();
	
	/// <summary>
	/// Index into ml_planet of the furthest unlocked planet; with markers enabled, every planet up
	/// to and including it shows its marker.
	/// </summary>
	private int m_idPlanet = 0;	
	
	public List<GameObject> ml_starsWin = new List<GameObject>();

	public GameObject mh_Menu;
	public GameObject mh_mainMenu;
	public GameObject mh_LoseMenu;
	public GameObject mh_WinMenu;
	public GameObject mh_PauseMenu;
	public AudioSource au_but; 
	public AudioSource au_win; 
	public AudioSource au_lose;
	public TextMesh m_textMeshWin; 

	
	/// <summary>
	/// Map pages, each holding four planets, as the m_currentPS*4+3 check in f_disableMarker
	/// assumes.
	/// </summary>
	public List<C_PlanetSystem> ml_planetSystem = new List<C_PlanetSystem>();
	int m_currentPS = 0;

	/// <summary>
	/// Only the count of this list is read, as the number of passes of the sound toggle.
	/// </summary>
	public List<AudioListener> ml_audioListner = new List<AudioListener>();

	public GameObject m_leftArrow;
	public GameObject m_rightArrow;
	public Sprite mh_soundSpriteOn;
	public Sprite mh_soundSpriteOFF;

	public SpriteRenderer mh_titleLose;
	public Sprite m_sprLoseKill;
	public Sprite m_sprLoseSouzn;

	public TextMesh mh_textStar;
	
	void Awake() {						 
		// Assigned before anything else so that C_Planet and other classes can use instance from
		// their Start onward.
		instance = this;
		PsvPushService.Instance.PSInit ("icon_app.png", "New Message!", "");
		mh_game.SetActive (false);
		mh_map.SetActive (false);
		mh_LoseMenu.SetActive (false);
		mh_WinMenu.SetActive (false);
		mh_PauseMenu.SetActive (false);
		
		m_startGame = false;
		
		m_btnShop.SetActive(true);
		m_textComingSoon.SetActive(false);
		
		mh_Menu.SetActive (true);
		mh_mainMenu.SetActive (true);
		// With m_idPlanet at 0 this opens the first planet system, so ml_planetSystem must not be
		// empty; f_LoadSavedGame later moves to the saved page.
		m_idPlanet = 0;
		for (int i = 0; i < ml_planetSystem.Count; i++) {
			ml_planetSystem [i].gameObject.SetActive (false);
		}
		m_currentPS = m_idPlanet/4;
		
		ml_planetSystem [m_currentPS].gameObject.SetActive (true);
	}
	
	void Start () {
		C_db.instance.f_Init ();
	}

	void Update () {
		// The arrows are hidden at either end of ml_planetSystem.
		if (m_currentPS==0) {
			m_leftArrow.SetActive(false);
		}else {
			m_leftArrow.SetActive(true);
		}
		
		if (m_currentPS < ml_planetSystem.Count-1) {
			m_rightArrow.SetActive(true);
		}else {
			m_rightArrow.SetActive(false); 
		}

		// Escape acts only while paused (timeScale 0) and resumes exactly as the pause button's
		// second press does.
		if (Input.GetKeyDown (KeyCode.Escape) && Time.timeScale == 0) {
			
			Time.timeScale = 1;
			C_GameController.instance.m_pauseNow = false;
			mh_PauseMenu.SetActive(false);
			mh_Menu.SetActive (false);
			C_GameController.instance.mh_btnPause.SetActive(true);
		}
		
		// Only colliders on layer 5 are hit, and only within 1500 units of the camera.
		int mask = 1 << 5;

		if (Input.GetMouseButtonDown (0)) {
			m_ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (m_ray, out m_rayCast, 1500, mask)) {
				// Any hit on that layer silences the win and lose sounds before the tag is
				// handled.
				au_lose.Stop();
				au_win.Stop();
				if (m_rayCast.collider.CompareTag ("planet")) {
					Time.timeScale = 1;
					au_but.Play();
					// f_ChoosePlanet must come before f_disableMarker(false). StartCoroutine runs
					// f_Choose at once up to its first yield, and its marker check would end it
					// early if the markers were already hidden.
					m_currentPlanet = m_rayCast.transform.GetComponent<C_Planet>();
					m_currentPlanet.f_ChoosePlanet();
					if (m_currentPlanet.m_marker.activeSelf) {
						f_disableMarker(false);
					}
				}
				else if (m_rayCast.collider.CompareTag ("level")) {
					if (AdmobManager.Instance != null)
						AdmobManager.Instance.ShowBanner();
					Time.timeScale = 1;
					au_but.Play();
					// The hit object must carry C_Panel. m_currentPlanet must still be the planet
					// whose panels are on screen, since those panels are destroyed below.
					m_currentLevel = m_rayCast.transform.GetComponent<C_Panel>().m_level;

					mh_map.SetActive(false);
					// Any m_numTutor other than 99 goes through C_Tutor instead of starting the
					// game directly.
					if (m_currentLevel.m_numTutor!=99) {
						C_Tutor.instance.f_ShowTutor();
					}else {
						mh_game.SetActive(true);
						C_GameController.instance.f_StartGame();
					}
					m_currentPlanet.f_Destroy();
				}
				else if (m_rayCast.collider.CompareTag ("close_planet")) {
					au_but.Play();
					m_currentPlanet.f_Destroy();
					f_disableMarker(true);
				}
				else if (m_rayCast.collider.CompareTag ("play")) {
					Time.timeScale = 1;
					au_but.Play();
					mh_mainMenu.SetActive(false);
					mh_Menu.SetActive(false);
					mh_map.SetActive(true);
					f_disableMarker(true);
				}
				else if (m_rayCast.collider.CompareTag ("restart")) {
					Time.timeScale = 1;
					au_but.Play();
					mh_LoseMenu.SetActive(false);
					mh_WinMenu.SetActive(false);
					mh_Menu.SetActive(false);
					
					// Setting lose first makes live power-ups destroy themselves in their Update
					// during the 0.1 s before f_StartGame is invoked.
					C_GameController.lose = true;
					C_GameController.instance.Invoke("f_StartGame", 0.1f);
				}
				else if (m_rayCast.collider.CompareTag ("select_level")) {
					if (AdmobManager.Instance != null)
						AdmobManager.Instance.HideBanner();
					Time.timeScale = 1;
					m_startGame = false;
					C_GameController.lose = true;
					au_but.Play();

					mh_Menu.SetActive(false);
					mh_game.SetActive(false);
					mh_LoseMenu.SetActive(false);
					
					mh_WinMenu.SetActive(false);
					mh_Menu.SetActive(false);
					mh_PauseMenu.SetActive(false);
					mh_map.SetActive(true);
					// Markers are shown so that f_Choose passes its marker check for
					// m_currentPlanet and respawns its panels; then all markers are hidden again.
					f_disableMarker(true);
					m_currentPlanet.f_ChoosePlanet();
					f_disableMarker(false);
				}
				else if (m_rayCast.collider.CompareTag ("main_menu")) {
					if (AdmobManager.Instance != null)
						AdmobManager.Instance.HideBanner();
					Time.timeScale = 1;
					m_startGame = false;
					C_GameController.lose = true;
					au_but.Play();
					
					mh_game.SetActive(false);
					mh_LoseMenu.SetActive(false);
					mh_WinMenu.SetActive(false);
					mh_PauseMenu.SetActive(false);
					mh_mainMenu.SetActive(true);

					m_btnShop.SetActive(true);
					m_textComingSoon.SetActive(false);
				}
				else if (m_rayCast.collider.CompareTag ("next_level")) {
					Time.timeScale = 1;
					au_but.Play();
					// f_NextLevel returns null after the planet's last level, and that case sends
					// the player back to the map.
					m_currentLevel = m_currentPlanet.f_NextLevel();
					if (m_currentLevel != null) {
						mh_LoseMenu.SetActive(false);
						mh_WinMenu.SetActive(false);
						mh_Menu.SetActive(false);
						mh_PauseMenu.SetActive(false);

						if (m_currentLevel.m_numTutor != 99) {
							C_Tutor.instance.f_ShowTutor();
						}else {
							C_GameController.lose = true;
							C_GameController.instance.Invoke("f_StartGame", 0.1f);
						}
					}else {
						
						mh_Menu.SetActive(false);
						
						mh_game.SetActive(false);
						mh_LoseMenu.SetActive(false);
						
						mh_WinMenu.SetActive(false);
						mh_Menu.SetActive(false);
						mh_map.SetActive(true);
						f_disableMarker(true);
						if (AdmobManager.Instance != null)
							AdmobManager.Instance.HideBanner();
					}
				}
				else if (m_rayCast.collider.CompareTag ("left_arrow")) {
					// Decrement first and undo it if it went below 0. Otherwise the page just left
					// (index +1) is hidden and the open planet's panels are removed.
					m_currentPS --;
					if (m_currentPS < 0) {
						m_currentPS = 0;
					}else {
						if (m_currentPlanet != null)
							m_currentPlanet.f_Destroy();
						ml_planetSystem [m_currentPS+1].gameObject.SetActive (false);
						
						ml_planetSystem [m_currentPS].gameObject.SetActive (true);
						f_disableMarker(true);
					}
				}
				else if (m_rayCast.collider.CompareTag ("right_arrow")) {
					m_currentPS ++;
					if (m_currentPS >= ml_planetSystem.Count) {
						m_currentPS --;
					}else {
						if (m_currentPlanet != null)
							m_currentPlanet.f_Destroy();
						ml_planetSystem [m_currentPS-1].gameObject.SetActive (false);

						ml_planetSystem [m_currentPS].gameObject.SetActive (true);
						f_disableMarker(true);
					}
				}
				else if (m_rayCast.collider.CompareTag ("soundOn")) {
					// AudioListener.volume is global. Each pass flips it between 0 and 1, keyed on
					// it being exactly 1, and sets the tapped button's sprite to match.
					for (int i = 0; i < ml_audioListner.Count; i++) {
										
						if (AudioListener.volume == 1) {
							AudioListener.volume = 0;
							m_rayCast.collider.GetComponent<SpriteRenderer>().sprite = mh_soundSpriteOFF;
						}
						else {
							AudioListener.volume = 1;
							m_rayCast.collider.GetComponent<SpriteRenderer>().sprite = mh_soundSpriteOn;
						}
					}					
				}
				else if (m_rayCast.collider.CompareTag ("pause")) {
					// The pause button toggles: a nonzero timeScale pauses the game and hides
					// pistolet, and zero resumes it.
					if (Time.timeScale != 0) {
						C_GameController.instance.pistolet.SetActive(false);
						
						Time.timeScale = 0;
						C_GameController.instance.m_pauseNow = true;
						mh_PauseMenu.SetActive(true);
						mh_Menu.SetActive(true);
						
						C_GameController.instance.mh_btnPause.SetActive(false);
					}else {
						Time.timeScale = 1;
						C_GameController.instance.m_pauseNow = false;
						
						mh_PauseMenu.SetActive(false);
						mh_Menu.SetActive(false);
						
						C_GameController.instance.mh_btnPause.SetActive(true);
					}
				}
				else if (m_rayCast.collider.CompareTag ("restart_level")) {
					Time.timeScale = 1;
					C_GameController.instance.m_pauseNow = false;
					mh_PauseMenu.SetActive(false);
					mh_Menu.SetActive (false);
										
					C_GameController.lose = true;
					C_GameController.instance.Invoke("f_StartGame", 0.1f);
				}
				else if (m_rayCast.collider.CompareTag ("shop")) {
					// This only swaps the shop button for its placeholder text; Awake and the
					// main_menu tag swap them back.
					m_btnShop.SetActive(false);
					m_textComingSoon.SetActive(true);
				}
			}
		}
	}

	
	/// <summary>
	/// Writes the stars of every level, planet by planet, each followed by '|'. Two planets with
	/// two and one levels holding 3, 1 and 2 stars save as "3|1|2|". LastPlanet stores m_idPlanet.
	/// </summary>
	public void f_SaveGame(){
		string save = string.Empty;
		for (int i = 0; i < ml_planet.Count; i++) {
			for (int j = 0; j < ml_planet[i].ml_levels.Count; j++) {
				save = save + ml_planet[i].ml_levels[j].m_GetStars+"|";
			}
		}
		
		PlayerPrefs.SetString ("SaveData", save);
		PlayerPrefs.SetInt("LastPlanet",m_idPlanet);
	}
	
	/// <summary>
	/// Mirror of f_SaveGame: without SaveData, every level starts at 0 stars.
	/// </summary>
	public void f_LoadSavedGame(){
		if (PlayerPrefs.HasKey ("SaveData")==false){
			for (int i = 0; i < ml_planet.Count; i++) {
				print(i);
				for (int j = 0; j < ml_planet[i].ml_levels.Count; j++) {
					ml_planet[i].ml_levels[j].m_GetStars = 0;
				}
			}
			
		}else {
			int planet = 0;
			int level = 0;
			string[] save = PlayerPrefs.GetString ("SaveData").Split (new char []{'|'});
			// Split leaves an empty entry after the trailing '|', hence Length-1. The level and
			// planet counters advance in save order, so the saved count must match the current
			// level counts, and a non-numeric entry makes int.Parse throw.
			for (int i = 0; i < save.Length-1; i++) {
				ml_planet[planet].ml_levels[level].m_GetStars = int.Parse(save[i].Trim());
				level++;
				if (level == ml_planet[planet].ml_levels.Count) {
					level = 0;
					planet ++;
				}
			}
		}
		if (PlayerPrefs.HasKey ("LastPlanet")==false) {
			m_idPlanet = 0;
		}else {
			m_idPlanet = PlayerPrefs.GetInt("LastPlanet");
		}

		// The page comes from the last planet: m_idPlanet 2 gives (2+1)/4 = 0, and 3 gives 1. The
		// result is capped at 3, so ml_planetSystem needs four entries once m_idPlanet reaches 11.
		ml_planetSystem [m_currentPS].gameObject.SetActive (false);
		m_currentPS = (m_idPlanet+1)/4;
		if (m_currentPS > 3) {
			m_currentPS = 3;
		}
		ml_planetSystem [m_currentPS].gameObject.SetActive (true);
		f_disableMarker(true);
	}
	
	/// <summary>
	/// _killSouzn true picks m_sprLoseSouzn as the title, and false picks m_sprLoseKill.
	/// </summary>
	public void f_LoseMenu(bool _killSouzn) {
		au_lose.Play();
		m_startGame = false;
		if (_killSouzn) {		
			mh_titleLose.sprite = m_sprLoseSouzn;
		}else {
			mh_titleLose.sprite = m_sprLoseKill;
		}
		mh_LoseMenu.SetActive (true);
		mh_Menu.SetActive (true);
	}
	
	public void f_WinMenu() {
		au_win.Play();
		m_startGame = false;
		mh_WinMenu.SetActive (true);
		mh_Menu.SetActive (true);
		m_textMeshWin.text = C_GameController.cash.ToString();
		// Star i (1-based) shows when the level holds at least i stars. With 2 stars and three
		// objects, the first two show and the third hides.
		for (int i=1; i<ml_starsWin.Count+1; i++) {
			if (m_currentLevel.m_GetStars < i) {
				ml_starsWin[i-1].SetActive(false);
			}else {
				ml_starsWin[i-1].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Assigned in Awake; with more than one C_Map, the last one to wake wins.
	/// </summary>
	public static C_Map instance {
		get ;
		private set;
	}
	/// <summary>
	/// With _flag true, markers show on planets up to m_idPlanet and the next-planet hint is filled
	/// in; false hides every marker and clears the hint. Either way, m_idPlanet may first advance,
	/// and every planet label is rewritten.
	/// </summary>
	public void f_disableMarker (bool _flag) {
		for (int i = 0; i < ml_planet.Count; i++) {
			// The single & evaluates f_Passed for every planet, so each completed planet is
			// recoloured even when it is not m_idPlanet. Because m_idPlanet becomes i+1 and the
			// next pass checks i+1, one call can unlock several planets in a row.
			if (ml_planet[i].f_Passed()&i==m_idPlanet) {
				int star =0;
				for (int j = 0; j < ml_planet[i].ml_levels.Count; j++) {
					star += ml_planet[i].ml_levels[j].m_GetStars; 
				}
				if (ml_planet.Count > i+1 && star >= ml_planet[i+1].m_amountStarOpen) {
					m_idPlanet = i+1;
					ml_planet[m_idPlanet].m_newPS.SetActive(true);
					StartCoroutine("f_disableNewPlanet");
				}
			}
		}
		for (int i = 0; i < ml_planet.Count; i++) {
			if (_flag) {
				if (m_idPlanet < i) {
					ml_planet[i].f_DisableMarker(false);
				}else {
					ml_planet[i].f_DisableMarker(true);
				}
			}else {
				ml_planet[i].f_DisableMarker(false);
			}
			int star = 0;
			// Each level counts for up to three stars: four levels holding 3, 2, 0 and 1 stars
			// give "name 6/12".
			int maxStar = ml_planet[i].ml_levels.Count*3;
			for (int j = 0; j < ml_planet[i].ml_levels.Count; j++) {
				star += ml_planet[i].ml_levels[j].m_GetStars; 
			}		
			ml_planet[i].m_text.text = ml_planet[i].m_namePlanet + " "+star+"/"+maxStar;
		}

		if (!_flag) {
			mh_textStar.text = string.Empty;
		}else if (m_idPlanet>m_currentPS*4+3) {
			mh_textStar.text = string.Empty;
		}else if (ml_planet.Count>m_idPlanet+1) {
				mh_textStar.text = "Collect "+ml_planet[m_idPlanet+1].m_amountStarOpen+" more $ to open next planet";
		}else {
			mh_textStar.text = string.Empty;
		}
	}
	/// <summary>
	/// Fades in the label of the newly unlocked planet. Alpha starts at 0 and gains 0.01 per frame
	/// for 100 frames, reaching 1; after one more second, m_newPS is hidden. m_idPlanet is read
	/// afresh at each step.
	/// </summary>
	IEnumerator f_disableNewPlanet() {
		
		Color _rgb;
		_rgb = ml_planet [m_idPlanet].m_text.transform.parent.GetComponent<SpriteRenderer> ().color;
		_rgb = new Color (_rgb.r, _rgb.g, _rgb.b, 0);
		ml_planet[m_idPlanet].m_text.color = new Color(ml_planet[m_idPlanet].m_text.color.r, ml_planet[m_idPlanet].m_text.color.g, ml_planet[m_idPlanet].m_text.color.b, 0);
		
		for (int i = 0; i < 100; i++) {
			_rgb += new Color (0,0,0,0.01f);
			ml_planet[m_idPlanet].m_text.color += new Color (0,0,0,0.01f);
			yield return null;
		}
		yield return new WaitForSeconds (1);
			ml_planet[m_idPlanet].m_newPS.SetActive(false);
	
	}
	
	/// <summary>
	/// Shop button, and the placeholder text that replaces it when tapped.
	/// </summary>
	public GameObject m_btnShop;
	public GameObject m_textComingSoon;
}
