using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests : GameTest
{
	[Fact]
	public void ChargeEventsHideAndShowTheHalosThatArmTheVacuumAndThePress()
	{
		f_StartLevel("planet1", "Old Cells");
		f_Type("tap 10 10", "send pump f_PumpStart");
		Assert.Equal(0.5f, f_Object("pump").GetComponent<Animator>().speed);
		Assert.Null(f_Object("pump_halo1"));
		Assert.False(C_GameController.m_pumpReady);
		f_Type("swipe cash up");
		Assert.NotNull(f_Object("wrong_pipe1"));
		f_Type("send wrong_pipe1 f_DisWrongInd", "send pump f_DisableHalo", "send pump f_PumpEnd");
		Assert.Null(f_Object("wrong_pipe1"));
		Assert.Equal(1f, f_Object("pump").GetComponent<Animator>().speed);
		Assert.True(f_Object("pump_halo2").GetComponent<Animator>().enabled);
		Assert.True(C_GameController.m_pumpReady);
		Assert.True(C_GameController.instance.drag_charge.isPlaying);

		f_Type("send press_indicator f_PressStart", "send press_indicator f_DisableHaloPress");
		Assert.Equal(0.5f, f_Object("press_indicator").GetComponent<Animator>().speed);
		Assert.False(C_GameController.m_pressReady);
		f_Type("swipe cash down");
		Assert.NotNull(f_Object("wrong_press"));
		f_Type("send press_indicator f_PressEnd");
		Assert.True(C_GameController.m_pressReady);
		Assert.True(C_GameController.instance.press_charge.isPlaying);

		f_Type("send pump f_finishDrag", "send pump f_AudioStar");
		Assert.True(f_Object("press_indicator").GetComponent<Animator>().GetBool("charge"));
		Assert.True(f_Object("pump").GetComponent<C_AnimationEvents>().m_star.isPlaying);
		Animator lc_press = f_Object("press").GetComponent<Animator>();
		lc_press.SetBool("press", true);
		lc_press.SetBool("press_fluid", true);
		Animator lc_door = f_Object("door_anim").GetComponent<Animator>();
		lc_door.SetBool("up", true);
		f_Type("send press f_Reset_Press", "send door_anim f_ResetUp");
		Assert.False(lc_press.GetBool("press") || lc_press.GetBool("press_fluid") || lc_door.GetBool("up"));
	}

	[Fact]
	public void AdsAndPushFollowTheGameAndStopOnceDisabled()
	{
		f_Base();
		Assert.Contains("push: initialised (icon_app.png, New Message!, )", m_out.ToString());
		Assert.DoesNotContain("ads: initialised", m_out.ToString());
		f_Type("wait 1");
		Assert.Contains("ads: initialised", m_out.ToString());
		m_out.GetStringBuilder().Clear();
		f_Type("tap play", "tap planet1", "wait 1", "tap Vacuum Hall", "wait 0.2", "tap 10 10", "tap 10 10", "tap pause", "tap main_menu");
		Assert.Equal(new[] { "ads: banner shown", "ads: banner hidden", "ads: banner shown", "ads: banner hidden" }, m_out.ToString().Split('\n').Where(l => l.StartsWith("ads")).Select(l => l.Trim()));
		Assert.DoesNotContain("interstitial", m_out.ToString());
		f_Type("wait 90", "tap play", "tap planet1", "wait 1", "tap Old Cells");
		Assert.Contains("ads: interstitial shown", m_out.ToString());
		f_Type("tap 10 10", "tap pause", "tap restart_level", "wait 0.2");
		Assert.Single(m_out.ToString().Split('\n'), l => l.Contains("interstitial shown"));

		m_out.GetStringBuilder().Clear();
		ManagerGoogle.Instance.ShowSmallBanner();
		ManagerGoogle.Instance.HideSmallBanner();
		ManagerGoogle.Instance.LoadInterstitialAd();
		ManagerGoogle.Instance.RepositionBanner(AdmobAd.AdLayout.Bottom);
		ManagerGoogle.Instance.DisableAdmob();
		Assert.Null(f_Object("purchase_btn"));
		f_Type("wait 91", "tap 10 10", "tap pause", "tap select_level", "wait 1", "tap Old Cells");
		Assert.Equal(new[] { "ads: banner shown", "ads: banner hidden", "ads: interstitial loaded", "ads: banner moved to Bottom", "ads: all ads disabled", "ads: banner hidden", "ads: disabled, banner not shown" }, m_out.ToString().Split('\n').Where(l => l.StartsWith("ads")).Select(l => l.Trim()));
	}

	[Fact]
	public void BlinkPulsesAgainAfterBeingShownAndBloodFlashesOnceAtATime()
	{
		f_Base();
		f_Type("tap shop");
		TextMesh lc_text = f_Object("coming_soon").GetComponent<TextMesh>();
		float lf_low = 1, lf_high = 0;
		for (int i = 0; i < 40; i++, Engine.Step())
		{
			lf_low = System.Math.Min(lf_low, lc_text.color.a);
			lf_high = System.Math.Max(lf_high, lc_text.color.a);
		}
		Assert.InRange(lf_low, 0.66f, 0.72f);
		Assert.Equal(1f, lf_high, 1);
		f_Object("main_menu").SetActive(false);
		f_Type("wait 1");
		float lf_held = lc_text.color.a;
		f_Type("wait 1");
		Assert.Equal(lf_held, lc_text.color.a);
		C_Map.instance.mh_mainMenu.SetActive(true);
		f_Type("wait 0.2");
		Assert.NotEqual(lf_held, lc_text.color.a);

		f_StartLevel("planet1", "Old Cells");
		SpriteRenderer lc_blood = f_Object("blood").GetComponent<SpriteRenderer>();
		int li_flashes = 0;
		for (int i = 0; i < 90; i++, Engine.Step())
		{
			if (i == 0 || i == 6)
				C_Blood.yushka = true;
			float lf_before = lc_blood.color.a;
			Engine.Step();
			Assert.InRange(lc_blood.color.a, -0.01f, 1.01f);
			if (lf_before < 0.9f && lc_blood.color.a >= 0.9f)
				li_flashes++;
		}
		Assert.Equal(2, li_flashes);
		Assert.InRange(lc_blood.color.a, -0.01f, 0.01f);
		C_Blood.slim = true;
		f_Type("wait 0.1");
		Assert.NotNull(f_Object("slime"));
		f_Type("wait 2.5");
		Assert.Null(f_Object("slime"));
	}

	[Fact]
	public void EditorMenusCopyTheBaseAndReloadTheLevels()
	{
		f_Base();
		f_Type("send copy_car f_CopyCar");
		Assert.Equal(4, Engine.objects.Count(g => g.name == "base(Clone)" && g.transform.position.x == 0 && g.transform.position.y == 0));
		C_Map.instance.ml_planet[0].ml_levels[0].m_summa = 1;
		f_Type("send db f_Dowlload");
		Assert.Equal(300, C_Map.instance.ml_planet[0].ml_levels[0].m_summa);
		Assert.Equal(4, C_Map.instance.ml_planet[3].ml_levels.Count);
	}

	[Fact]
	public void AutomaticFireHitsItsTargetWhileTouchedAndAlive()
	{
		f_StartLevel("planet1", "Old Cells");
		C_Map.instance.m_currentLevel.ml_mobsChance = new System.Collections.Generic.List<int> { 0, 100, 0 };
		f_Type("tap 10 10", "wait 2");
		C_SimpleBandit mc_bandit = f_Object("bandit").GetComponent<C_SimpleBandit>();
		mc_bandit.count_shot = 0;
		C_Avtomat mc_avtomat = f_Object("avtomat").GetComponent<C_Avtomat>();
		mc_avtomat.isTouch = true;
		mc_avtomat.StartCoroutine(mc_avtomat.f_Shot(mc_bandit.gameObject, 1));
		Assert.True(mc_avtomat.muzzle.GetComponent<SpriteRenderer>().enabled);
		Assert.True(mc_bandit.transform.Find("mark").GetComponent<SpriteRenderer>().enabled);
		f_Type("wait 0.15");
		Assert.Equal(1, mc_bandit.count_shot);
		mc_avtomat.isTouch = false;
		f_Type("wait 0.2");
		int li_shots = mc_bandit.count_shot;
		f_Type("wait 0.5");
		Assert.Equal(li_shots, mc_bandit.count_shot);
		Assert.InRange(li_shots, 1, 2);

		mc_avtomat.isTouch = true;
		mc_avtomat.StartCoroutine(mc_avtomat.f_Shot(mc_bandit.gameObject, 1));
		f_Type("wait 0.5");
		Assert.True(mc_bandit.die);
		f_Type("wait 3");
		Assert.True(mc_bandit == null);
		bool lb_muzzle = mc_avtomat.muzzle.GetComponent<SpriteRenderer>().enabled;
		f_Type("wait 0.5");
		Assert.Equal(lb_muzzle, mc_avtomat.muzzle.GetComponent<SpriteRenderer>().enabled);
	}
}
