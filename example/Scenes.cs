// The engine's part of the start: builds the intro, menu and base scenes in code, as the editor's
// saved scenes would hold them, with blank placeholder sprites for the missing art.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Holds the parent for the AudioSource objects that f_Sounds makes. f_Camera replaces it in
	/// every scene, so each builder must call f_Camera before f_Sounds, or the sources go under an
	/// object from an earlier scene.
	/// </summary>
	static GameObject mh_sounds;

	/// <summary>
	/// Program.Main calls this before Engine.Load, which picks a builder by one of these names.
	/// </summary>
	public static void f_Register()
	{
		Engine.Register("intro", f_Intro);
		Engine.Register("menu", f_Menu);
		Engine.Register("base", f_Base);
	}

	#region Helpers

	/// <summary>
	/// An object with components at a local position; each SpriteRenderer gets a blank sprite named
	/// after it.
	/// </summary>
	static GameObject f_Go(string name, GameObject parent, float x, float y, params Type[] components)
	{
		// The parent is set before localPosition, so x and y end up relative to the parent. The
		// parent setter keeps the world position, so the reverse order would not give the same
		// local coordinates.
		GameObject lh_object = new GameObject(name);
		if (parent != null)
			lh_object.transform.parent = parent.transform;
		lh_object.transform.localPosition = new Vector3(x, y, 0);
		foreach (Type t in components)
		{
			Component lc_new = lh_object.AddComponent(t);
			// Each sprite is named after its object, so "look" prints the object's own name in
			// brackets.
			if (lc_new is SpriteRenderer)
				((SpriteRenderer)lc_new).sprite = new Sprite(name);
		}
		return lh_object;
	}

	static GameObject f_Sprite(string name, GameObject parent, float x, float y, bool active = true)
	{
		GameObject lh_object = f_Go(name, parent, x, y, typeof(SpriteRenderer));
		// Passing active = false parks the sprite inactive at once. It stays asleep until a script
		// activates it.
		lh_object.SetActive(active);
		return lh_object;
	}

	static TextMesh f_Text(string name, GameObject parent, float x, float y, string text)
	{
		// The MeshRenderer is added ahead of the TextMesh. The intro's skip line is later fetched
		// by its MeshRenderer.
		TextMesh lc_text = f_Go(name, parent, x, y, typeof(MeshRenderer), typeof(TextMesh)).GetComponent<TextMesh>();
		lc_text.text = text;
		return lc_text;
	}

	/// <summary>
	/// A menu button: a 3D box on layer 5 with the tag that C_Map tests.
	/// </summary>
	static GameObject f_Button(string name, GameObject parent, float x, float y, string tag, float width = 6, float height = 2)
	{
		// The box is width × height × 1 world units centred on the position. The default gives 6 ×
		// 2.
		GameObject lh_object = f_Go(name, parent, x, y, typeof(SpriteRenderer), typeof(BoxCollider));
		lh_object.GetComponent<BoxCollider>().size = new Vector3(width, height, 1);
		lh_object.layer = 5;
		lh_object.tag = tag;
		return lh_object;
	}

	/// <summary>
	/// A mob's hit box: both 2D colliders, as the scripts switch both off.
	/// </summary>
	static GameObject f_Hittable(string name, GameObject parent, float x, float y, string tag, float width, float height, params Type[] components)
	{
		GameObject lh_object = f_Go(name, parent, x, y, components);
		lh_object.tag = tag;
		// Both colliders get the same size. The Collider2D here is a plain box, so the polygon one
		// is a box too.
		foreach (Collider2D c in new Collider2D[] { lh_object.AddComponent<PolygonCollider2D>(), lh_object.AddComponent<BoxCollider2D>() })
			c.size = new Vector2(width, height);
		return lh_object;
	}

	/// <summary>
	/// Gives every AudioSource field that the script leaves empty a source of its own.
	/// </summary>
	static void f_Sounds(object script)
	{
		// GetFields() returns only public fields. A field that already holds a source is kept, so
		// a second call on the same script adds nothing. Each new source sits on its own object
		// named "<type>.<field>" under mh_sounds.
		foreach (FieldInfo f in script.GetType().GetFields())
			if (f.FieldType == typeof(AudioSource) && f.GetValue(script) == null)
				f.SetValue(script, f_Go(script.GetType().Name + "." + f.Name, mh_sounds, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>());
	}

	static Camera f_Camera()
	{
		GameObject lh_camera = f_Go("Main Camera", null, 0, 100, typeof(Camera));
		lh_camera.tag = "MainCamera";
		// f_Go set the local position to (0, 100, 0), and this line moves the camera back to z
		// -1000. With size 110, the view spans world y -10 to 210. That covers the play screen
		// near y 0 and the map at y 100.
		lh_camera.transform.position = new Vector3(0, 100, -1000);
		Camera lc_camera = lh_camera.GetComponent<Camera>();
		lc_camera.orthographicSize = 110;
		// This creates a new "sounds" root for the scene being built.
		mh_sounds = f_Go("sounds", null, 0, 0);
		return lc_camera;
	}

	#endregion

	static void f_Intro()
	{
		f_Camera();
		// The intro script gets its text and the renderer of its skip line, both as children of
		// its own object.
		C_Intro mc_intro = f_Go("intro", null, 0, 0, typeof(C_Intro)).GetComponent<C_Intro>();
		mc_intro.mh_textMesh = f_Text("intro_text", mc_intro.gameObject, 0, 0, "Intro");
		mc_intro.mh_skipRend = f_Text("skip", mc_intro.gameObject, 0, -8, "Tap to skip").GetComponent<MeshRenderer>();
		f_Sounds(mc_intro);
	}

	static void f_Menu()
	{
		f_Camera();
		f_Go("main_menu", null, 0, 0, typeof(C_MainMenu));
		// The menu scene's play button is a 2D box of 6 × 2 tagged "play", unlike the base scene's
		// 3D play button.
		GameObject lh_play = f_Go("play", null, 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D));
		lh_play.tag = "play";
		lh_play.GetComponent<BoxCollider2D>().size = new Vector2(6, 2);
	}

	static void f_Base()
	{
		Camera lc_camera = f_Camera();
		// The listener is also stored in mc_map.ml_audioListner further down.
		lc_camera.gameObject.AddComponent<Animator>();
		AudioListener lc_listener = lc_camera.gameObject.AddComponent<AudioListener>();
		// A 400 × 400 box at z 10, behind every other object, centred on the camera at y 100.
		GameObject lh_back = f_Go("background", null, 0, 100, typeof(BoxCollider));
		lh_back.transform.position = new Vector3(0, 100, 10);
		lh_back.GetComponent<BoxCollider>().size = new Vector3(400, 400, 1);
		// Everything under this inactive root is a template. Its activeInHierarchy stays false
		// until a copy is made outside it.
		GameObject lh_prefabs = f_Go("prefabs", null, 0, 0);
		lh_prefabs.SetActive(false);

		// The controller and the tutor update before C_Map, so that the tap that starts a round is
		// not also the tap that hides its goals.
		C_GameController mc_game = f_Go("controller", null, 0, 0, typeof(C_GameController)).GetComponent<C_GameController>();
		C_Tutor mc_tutor = f_Go("tutor", null, 0, 0, typeof(C_Tutor)).GetComponent<C_Tutor>();
		C_Map mc_map = f_Go("ui", null, 0, 0, typeof(C_Map)).GetComponent<C_Map>();

		#region Play screen
		GameObject lh_game = f_Go("game", null, 0, 0);
		mc_map.mh_game = lh_game;
		mc_game.enter_doors = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			// The three doors stand at x -6, 0 and 6, with ids 0 to 2 matching their place in
			// enter_doors.
			GameObject lh_door = f_Go("door" + i, lh_game, -6 + 6 * i, 3, typeof(C_Door));
			lh_door.GetComponent<C_Door>().id = i;
			f_Go("door_anim", lh_door, 0, 0, typeof(Animator), typeof(C_Reset));
			f_Go("gar_door_closed", lh_door, 0, 0, typeof(SpriteRenderer), typeof(Animator));
			// The open-door sprite starts hidden behind the closed one.
			f_Go("gar_door_open", lh_door, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
			mc_game.enter_doors.Add(lh_door);
		}
		mc_game.health = f_Sprite("health", lh_game, -9, 9);
		mc_game.m_textCounter = f_Text("cash", lh_game, 9, 9, "0");
		GameObject lh_moneyCounter = f_Go("money_counter", lh_game, 9, 8, typeof(ParticleSystem));
		mc_game.pistolet = f_Sprite("pistol", lh_game, 0, -8);
		mc_game.muzzle = f_Go("muzzle", mc_game.pistolet, 0, 1, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		mc_game.mh_btnPause = f_Button("pause", lh_game, 10, 7, "pause", 2, 2);
		string[] la_descr = { "goal1", "goal2", "goal3", "goals_title", "planet_name", "branch" };
		for (int i = 0; i < la_descr.Length; i++)
			mc_game.ml_descrLevel.Add(f_Text(la_descr[i], lh_game, 0, 6 - 2 * i, i == 3 ? "Goals" : ""));
		List<GameObject> ll_wrongKill = new List<GameObject>();
		foreach (string s in new string[] { "wrong_kill", "wrong_kill2", "wrong_kill3" })
			ll_wrongKill.Add(f_Sprite(s, lh_game, -3 + ll_wrongKill.Count, 9, false));
		GameObject[] la_buttons = new GameObject[6];
		for (int i = 0; i < 6; i++)
			la_buttons[i] = f_Sprite((i < 3 ? "fire_button" : "ice_button") + (i % 3 == 0 ? "" : (i % 3).ToString()), lh_game, i < 3 ? -9 : 9, -6);
		la_buttons[0].tag = "fire_b";
		la_buttons[3].tag = "freeze_b";
		la_buttons[0].AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		la_buttons[3].AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		mc_game.fire_button = la_buttons[0];
		mc_game.fire_button1 = la_buttons[1];
		mc_game.fire_button2 = la_buttons[2];
		mc_game.ice_button = la_buttons[3];
		mc_game.ice_button1 = la_buttons[4];
		mc_game.ice_button2 = la_buttons[5];
		mc_game.glass = f_Sprite("glass", lh_game, 0, 10.99f);
		mc_game.fire = f_Go("fire_fx", lh_game, 0, 0, typeof(ParticleSystem));
		mc_game.ice = f_Go("ice_fx", lh_game, 0, 0, typeof(ParticleSystem));
		mc_game.fire.SetActive(false);
		mc_game.ice.SetActive(false);
		mc_game.shot_miss = f_Go("shot_miss", lh_game, 0, 0);
		f_Go("mark", mc_game.shot_miss, 0, 0, typeof(SpriteRenderer), typeof(Animator)).GetComponent<SpriteRenderer>().enabled = false;
		mc_game.blood = f_Go("blood", lh_game, 0, 0, typeof(SpriteRenderer), typeof(C_Blood));
		// Alpha 0 keeps the blood overlay invisible until a script changes its color.
		mc_game.blood.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 0);
		mc_game.blood.GetComponent<C_Blood>().mh_slim = f_Sprite("slime", lh_game, 0, 0, false);
		GameObject lh_press = f_Go("press", lh_game, 0, -3, typeof(Animator), typeof(C_Press));
		GameObject lh_vacuum = f_Go("vacuum", lh_game, 0, 8, typeof(Animator));
		GameObject lh_down = f_Sprite("hatch", lh_game, 0, -2);
		GameObject lh_hatchOpen = f_Sprite("hatch_open", lh_game, 0, -2);
		lh_hatchOpen.GetComponent<SpriteRenderer>().enabled = false;
		ParticleSystem lc_freeze = f_Go("freeze_fx", lh_game, 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

		// The charge indicators: their animation events hide and show the halos that C_Charge reads.
		C_AnimationEvents mc_pump = f_Go("pump", lh_game, -9, -9, typeof(SpriteRenderer), typeof(Animator), typeof(C_AnimationEvents)).GetComponent<C_AnimationEvents>();
		C_AnimationEvents mc_pressInd = f_Go("press_indicator", lh_game, 9, -9, typeof(SpriteRenderer), typeof(Animator), typeof(C_AnimationEvents)).GetComponent<C_AnimationEvents>();
		mc_pump.m_animHalo = f_Go("pump_halo1", mc_pump.gameObject, 0, 0, typeof(SpriteRenderer), typeof(Animator));
		mc_pump.m_animHalo2 = f_Go("pump_halo2", mc_pump.gameObject, 0, 0, typeof(SpriteRenderer), typeof(Animator));
		// The pump holds two indicator animators: its own and the press indicator's.
		mc_pump.m_animIndikatorPupm = mc_pump.GetComponent<Animator>();
		mc_pump.m_animIndikatorPupm2 = mc_pressInd.GetComponent<Animator>();
		mc_pressInd.m_animHalo = f_Go("press_halo", mc_pressInd.gameObject, 0, 0, typeof(SpriteRenderer), typeof(Animator));
		C_Charge mc_charge = f_Go("charge", lh_game, 0, 0, typeof(C_Charge)).GetComponent<C_Charge>();
		// C_Charge is handed the same halo objects that the animation events show and hide.
		mc_charge.m_halo = mc_pump.m_animHalo;
		mc_charge.m_halo2 = mc_pump.m_animHalo2;
		mc_charge.m_haloPress = mc_pressInd.m_animHalo;
		mc_game.m_wrongPipe1 = f_Go("wrong_pipe1", lh_game, -8, -8, typeof(SpriteRenderer), typeof(C_AnimationEvents));
		mc_game.m_wrongPipe2 = f_Go("wrong_pipe2", lh_game, -7, -8, typeof(SpriteRenderer), typeof(C_AnimationEvents));
		mc_game.m_wrongPress = f_Go("wrong_press", lh_game, 8, -8, typeof(SpriteRenderer), typeof(C_AnimationEvents));
		// The three wrong-use indicators start inactive.
		foreach (GameObject g in new GameObject[] { mc_game.m_wrongPipe1, mc_game.m_wrongPipe2, mc_game.m_wrongPress })
			g.SetActive(false);
		f_Sounds(mc_pump);
		f_Sounds(mc_pressInd);
		#endregion

		#region Prefabs
		foreach (string s in new string[] { "arrow_heavy", "arrow_fluid", "arrow_souznik" })
			mc_game.ml_arrow.Add(f_Sprite(s, lh_prefabs, 0, 1.5f));
		mc_game.m_bonusGreen = f_Text("bonus_green", lh_prefabs, 0, 0, "").gameObject;
		mc_game.m_bonusGreen.GetComponent<TextMesh>().color = new Color(0, 1, 0);
		mc_game.m_bonusRed = f_Text("bonus_red", lh_prefabs, 0, 0, "").gameObject;
		mc_game.m_bonusRed.GetComponent<TextMesh>().color = new Color(1, 0, 0);
		GameObject lh_teleport = f_Sprite("teleport", lh_prefabs, 0, 0);

		// Each mob is a holder object with a hittable child that carries the script. The holder is
		// what goes into mc_game.enemys.
		GameObject lh_fluid = f_Go("Fluid", lh_prefabs, 0, 0);
		C_Fluid mc_fluid = f_Hittable("fluid", lh_fluid, 0, 0, "enemy_fluid", 1.6f, 2.4f, typeof(C_Fluid)).GetComponent<C_Fluid>();
		GameObject lh_body = f_Go("fluid_body", mc_fluid.gameObject, 0, 0, typeof(SpriteRenderer), typeof(Animator));
		f_Sprite("evil", lh_body, 0, 0);
		f_Sprite("evil_open", lh_body, 0, 0).GetComponent<SpriteRenderer>().enabled = false;
		f_Sprite("fluid_frozen", mc_fluid.gameObject, 0, 0).GetComponent<SpriteRenderer>().enabled = false;
		mc_fluid.local_id = 2;

		GameObject lh_simple = f_Go("Simple_bandit", lh_prefabs, 0, 0);
		f_Sprite("shadow", lh_simple, 0, -1);
		C_SimpleBandit mc_simple = f_Hittable("bandit", lh_simple, 0, 0, "enemy_simple", 1.6f, 2.4f, typeof(Animator), typeof(C_SimpleBandit)).GetComponent<C_SimpleBandit>();
		f_Go("bandit_norm", mc_simple.gameObject, 0, 0, typeof(SpriteRenderer), typeof(Animator));
		GameObject lh_run = f_Go("run", mc_simple.gameObject, 0, 0);
		for (int i = 1; i < 4; i++)
			f_Sprite("run" + i, lh_run, 0, 0);
		lh_run.SetActive(false);
		f_Sprite("common_garbage", mc_simple.gameObject, 0, 0, false);
		// Three skull sprites are kept for swapping into this renderer. There are also three skull
		// objects at x -0.5, 0 and 0.5, each with a glow child.
		mc_simple.mh_skull = f_Sprite("skull", mc_simple.gameObject, 0, 1.6f).GetComponent<SpriteRenderer>();
		for (int i = 0; i < 3; i++)
		{
			mc_simple.ml_skullSprite.Add(new Sprite("skull_" + i));
			mc_simple.ml_skullGO.Add(f_Sprite("skull" + (i + 1), mc_simple.gameObject, -0.5f + 0.5f * i, 1.3f));
			f_Sprite("skull_glow", mc_simple.ml_skullGO[i], 0, 0);
		}
		mc_simple.local_id = 1;
		mc_simple.damage = 0.1f;
		mc_simple.KD = 2;

		GameObject lh_heavy = f_Go("Heavy_bandit", lh_prefabs, 0, 0);
		C_HeavyBandit mc_heavy = f_Hittable("heavy", lh_heavy, 0, 0, "enemy_heavy", 1.6f, 2.4f, typeof(Animator), typeof(C_HeavyBandit)).GetComponent<C_HeavyBandit>();
		f_Sprite("heavy_norm", mc_heavy.gameObject, 0, 0);
		mc_heavy.local_id = 0;
		mc_heavy.damage = 0.2f;
		mc_heavy.KD = 3;

		GameObject lh_souznik = f_Go("Souznik", lh_prefabs, 0, 0, typeof(Animator));
		C_Souznik mc_souznik = f_Hittable("souznik", lh_souznik, 0, 0, "souznik", 1.6f, 2.4f, typeof(Animator), typeof(C_Souznik)).GetComponent<C_Souznik>();
		f_Go("common_norm", mc_souznik.gameObject, 0, 0, typeof(SpriteRenderer), typeof(Animator));
		// The inner object has the same name as its parent. Transform.Find looks only at direct
		// children, so finding "common_side" from the souznik object returns the outer one.
		GameObject lh_side = f_Go("common_side", mc_souznik.gameObject, 0, 0);
		f_Go("common_side", lh_side, 0, 0, typeof(SpriteRenderer), typeof(Animator));
		lh_side.SetActive(false);
		f_Sprite("common_garbage", mc_souznik.gameObject, 0, 0, false);
		mc_souznik.money = f_Sprite("money", mc_souznik.gameObject, 0, 1, false);
		f_Go("money_fx", mc_souznik.money, 0, 0, typeof(Renderer), typeof(ParticleSystem));
		mc_souznik.local_id = 3;
		mc_souznik.wrong_kill = ll_wrongKill;
		mc_souznik.money_counter = lh_moneyCounter;

		// The keys must match public field names exactly. A script without a given field is
		// skipped, since GetField then returns null.
		Dictionary<string, object> ll_shared = new Dictionary<string, object> { { "enter_doors", mc_game.enter_doors }, { "freeze", lc_freeze }, { "health", mc_game.health }, { "teleport", lh_teleport },
			{ "Vacuum_eff", lh_vacuum }, { "press", lh_press }, { "down", lh_down }, { "luk_open", lh_hatchOpen }, { "text", mc_game.m_textCounter } };
		foreach (MonoBehaviour b in new MonoBehaviour[] { mc_fluid, mc_simple, mc_heavy, mc_souznik })
		{
			// The scene objects that the mob scripts share, each given to the scripts that have that field.
			foreach (KeyValuePair<string, object> p in ll_shared)
				if (b.GetType().GetField(p.Key) != null)
					b.GetType().GetField(p.Key).SetValue(b, p.Value);
			// Every mob gets a hidden "mark" sprite with an Animator. Find fetches it back by name
			// to switch its renderer off.
			f_Sprite("mark", b.gameObject, 0, 0).AddComponent<Animator>();
			b.transform.Find("mark").GetComponent<SpriteRenderer>().enabled = false;
			// All but the fluid get a skeleton and a die view. GetField("die_view") is not checked
			// here, so each of those three scripts must declare a public die_view.
			if (!(b is C_Fluid))
			{
				f_Go("skeleton", b.gameObject, 0, 0, typeof(SpriteRenderer), typeof(Animator)).SetActive(false);
				b.GetType().GetField("die_view").SetValue(b, f_Sprite("die_view", b.gameObject, 0, -0.66f, false));
			}
			if (b.GetType().GetField("enemy_shoot") != null)
				b.GetType().GetField("enemy_shoot").SetValue(b, f_Go("shoot", b.gameObject, 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
			f_Sounds(b);
			// The parent is the mob's holder, which is deactivated as well as sitting under the
			// inactive prefabs root.
			b.transform.parent.gameObject.SetActive(false);
		}

		mc_game.enemys = new List<GameObject> { lh_fluid, lh_simple, lh_heavy, lh_souznik };
		// The entries come in name/tag pairs: freeze/froze, fire/fire and medkit/health. Pair i
		// goes with la_powerUpTypes[i]. The power-ups follow the four mobs in enemys, at indices 4
		// to 6.
		string[] la_powerUps = { "freeze", "froze", "fire", "fire", "medkit", "health" };
		Type[] la_powerUpTypes = { typeof(C_PowerUp), typeof(C_PowerUp_Fire), typeof(C_PowerUp_Health) };
		for (int i = 0; i < 3; i++)
		{
			GameObject lh_powerUp = f_Go(la_powerUps[2 * i], lh_prefabs, 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D), la_powerUpTypes[i]);
			lh_powerUp.tag = la_powerUps[2 * i + 1];
			// Only the third component added is a MonoBehaviour, so GetComponent<MonoBehaviour>
			// returns the power-up script.
			f_Sounds(lh_powerUp.GetComponent<MonoBehaviour>());
			mc_game.enemys.Add(lh_powerUp);
		}
		#endregion

		#region Menus and map
		mc_map.mh_Menu = f_Sprite("menu_back", null, 0, 0);
		// This root "main_menu" is created before the menus' "main_menu" buttons. A name search
		// that walks objects in creation order therefore finds this container first.
		mc_map.mh_mainMenu = f_Go("main_menu", null, 0, 0);
		f_Button("play", mc_map.mh_mainMenu, 0, 4, "play");
		mc_map.m_btnShop = f_Button("shop", mc_map.mh_mainMenu, 0, 0, "shop");
		mc_map.m_textComingSoon = f_Text("coming_soon", mc_map.mh_mainMenu, 0, 0, "Coming soon").gameObject;
		mc_map.m_textComingSoon.AddComponent<C_Blink>();
		mc_map.mh_soundSpriteOn = new Sprite("sound_on");
		mc_map.mh_soundSpriteOFF = new Sprite("sound_off");
		// The sound button starts with the "on" sprite and the tag soundOn.
		f_Button("sound", mc_map.mh_mainMenu, 6, -4, "soundOn", 2, 2).GetComponent<SpriteRenderer>().sprite = mc_map.mh_soundSpriteOn;
		ManagerGoogle mc_google = f_Go("google", null, 0, 0, typeof(ManagerGoogle)).GetComponent<ManagerGoogle>();
		mc_google.purchase_btn = f_Sprite("purchase_btn", mc_map.mh_mainMenu, -6, -4);
		f_Go("start_google", null, 0, 0, typeof(C_StartGoogle));
		f_Go("admob", null, 0, 0, typeof(AdmobManager));

		mc_map.mh_map = f_Go("map", null, 0, 100);
		string[] la_planetNames = { "Rust", "Frost", "Magma", "Void" };
		int[] la_starsToOpen = { 0, 4, 6, 8 };
		for (int i = 0; i < 2; i++)
			mc_map.ml_planetSystem.Add(f_Go("planets" + (i + 1), mc_map.mh_map, 0, 0, typeof(C_PlanetSystem)).GetComponent<C_PlanetSystem>());
		for (int i = 0; i < 4; i++)
		{
			// Planet i goes into system i / 3. Planets 0 to 2 stand in the first system at x -60,
			// 0 and 60. Planet 3 stands alone in the second at x 0. All are at local y 60, which
			// is world y 160 under the map at y 100. They open at 0, 4, 6 and 8 stars.
			GameObject lh_planet = f_Button("planet" + (i + 1), mc_map.ml_planetSystem[i / 3].gameObject, i < 3 ? -60 + 60 * i : 0, 60, "planet", 30, 30);
			C_Planet mc_planet = lh_planet.AddComponent<C_Planet>();
			mc_planet.m_marker = f_Sprite("marker", lh_planet, 0, 18);
			mc_planet.m_newPS = f_Sprite("new_planet", lh_planet, 0, 0);
			// The label text is a child of its backing sprite, 20 below the planet.
			mc_planet.m_text = f_Text("label", f_Sprite("label_back", lh_planet, 0, -20), 0, 0, "");
			mc_planet.m_namePlanet = la_planetNames[i];
			mc_planet.m_amountStarOpen = la_starsToOpen[i];
			mc_map.ml_planet.Add(mc_planet);
		}
		mc_map.m_leftArrow = f_Button("left_arrow", mc_map.mh_map, -95, 60, "left_arrow", 10, 10);
		mc_map.m_rightArrow = f_Button("right_arrow", mc_map.mh_map, 95, 60, "right_arrow", 10, 10);
		mc_map.mh_textStar = f_Text("stars_text", mc_map.mh_map, 0, 25, "");

		// The level panel is a template under the inactive prefabs root, a 150 × 18 box tagged
		// "level".
		mc_map.mh_panel = f_Button("panel", lh_prefabs, 0, 0, "level", 150, 18);
		C_Panel mc_panel = mc_map.mh_panel.AddComponent<C_Panel>();
		f_Text("branch_name", mc_map.mh_panel, -50, 4, "");
		for (int i = 1; i < 4; i++)
		{
			f_Text("mission" + i, mc_map.mh_panel, -10, 10 - 5 * i, "");
			// The three mission texts stand at y 5, 0 and -5, and the stars at x 40, 50 and 60.
			mc_panel.ml_stars.Add(f_Sprite("star" + i, mc_map.mh_panel, 30 + 10 * i, 0));
		}
		// Moved to z -1, the close button sits nearer the camera at z -1000 than the panel's box
		// at z 0.
		f_Button("close_panel", mc_map.mh_panel, 68, 0, "close_planet", 8, 8).transform.localPosition = new Vector3(68, 0, -1);

		mc_map.mh_PauseMenu = f_Go("pause_menu", null, 0, 0);
		f_Button("resume", mc_map.mh_PauseMenu, 0, 6, "pause");
		f_Button("restart_level", mc_map.mh_PauseMenu, 0, 2, "restart_level");
		mc_map.mh_WinMenu = f_Go("win_menu", null, 0, 0);
		f_Text("win_title", mc_map.mh_WinMenu, 0, 9, "You win!");
		mc_map.m_textMeshWin = f_Text("win_cash", mc_map.mh_WinMenu, 0, 7, "");
		for (int i = 1; i < 4; i++)
			mc_map.ml_starsWin.Add(f_Sprite("win_star" + i, mc_map.mh_WinMenu, -6 + 3 * i, 5));
		f_Button("next_level", mc_map.mh_WinMenu, 0, 2, "next_level");
		mc_map.mh_LoseMenu = f_Go("lose_menu", null, 0, 0);
		mc_map.mh_titleLose = f_Sprite("lose_title", mc_map.mh_LoseMenu, 0, 8).GetComponent<SpriteRenderer>();
		mc_map.m_sprLoseKill = new Sprite("lose_killed");
		mc_map.m_sprLoseSouzn = new Sprite("lose_prisoners");
		foreach (GameObject g in new GameObject[] { mc_map.mh_PauseMenu, mc_map.mh_WinMenu, mc_map.mh_LoseMenu })
		{
			// The pause menu gets no "restart" button, as it has "restart_level" instead. All
			// three menus get select_level and main_menu buttons at y -4 and -7.
			if (g != mc_map.mh_PauseMenu)
				f_Button("restart", g, 0, -1, "restart");
			f_Button("select_level", g, 0, -4, "select_level");
			f_Button("main_menu", g, 0, -7, "main_menu");
		}
		mc_map.ml_audioListner.Add(lc_listener);
		f_Sounds(mc_map);
		#endregion

		#region Tutor screens and tools
		for (int i = 0; i < 7; i++)
			mc_tutor.ml_scene.Add(f_Sprite("tutor" + i, mc_tutor.gameObject, 0, 0));
		mc_tutor.m_tutor1_1 = f_Go("hand_swipe", mc_tutor.ml_scene[1], -3, 0, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();
		mc_tutor.m_tutor1_2 = f_Go("hand_tap", mc_tutor.ml_scene[1], 3, 0, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();
		mc_tutor.m_tutor2 = f_Go("hand_updown", mc_tutor.ml_scene[2], 0, 0, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();
		mc_tutor.m_tutor4 = f_Go("hand_up", mc_tutor.ml_scene[3], 0, 0, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();
		mc_tutor.m_tutor5 = f_Go("hand_down", mc_tutor.ml_scene[4], 0, 0, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();

		f_Go("copy_car", null, 0, 0, typeof(C_CopyCar));
		f_Sprite("base", null, 0, -9);
		f_Sprite("avtomat_muzzle", f_Go("avtomat", null, 0, 0, typeof(C_Avtomat)), 0, 0).GetComponent<SpriteRenderer>().enabled = false;
		// Find returns only active objects. The muzzle object is active; only its renderer is off.
		GameObject.Find("avtomat").GetComponent<C_Avtomat>().muzzle = GameObject.Find("avtomat_muzzle");
		C_db mc_db = f_Go("db", null, 0, 0, typeof(C_db)).GetComponent<C_db>();
		// The db script is given the map controller.
		mc_db.mc_map = mc_map;
		#endregion
		// This fills only the controller's AudioSource fields that are still empty at this point.
		f_Sounds(mc_game);

		// The levels come from the project's own import, as the editor's DownLoadMap menu filled them
		// before the scene was saved.
		mc_db.f_Dowlload();
	}
}
