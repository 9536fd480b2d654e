/*
 * Shows tutorial screens chosen by the current level's tutor number, moves through or closes them
 * on mouse clicks, then hands control to the game. f_ShowTutor hides the banner ad, shows the menu
 * and the screen at that index, and starts swipe animations for indexes 3 and 4. Click handling is
 * switched on after a 0.2s Invoke delay. In Update, a click on screen 0 moves to screen 1, and a
 * click on screen 1 moves to screen 2, starting that step's animation coroutine each time. A click
 * on any of screens 2–6 closes the tutorial, switches from menu to game, starts the game and shows
 * the banner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Telbevex.SpriteDeformerTools;

public class C_Tutor : MonoBehaviour
{
    /// <summary>
    /// Index into ml_scene of the visible tutorial screen; Update handles values 0 to 6.
    /// </summary>
    public int m_currentTutor;
    /// <summary>
    /// Gates click handling; only f_Zadergka sets it, and closing a tutorial clears it.
    /// </summary>
    bool m_isTutor;
    public Animator m_tutor1_1;
    public Animator m_tutor1_2;
    public Animator m_tutor2;
    public Animator m_tutor4;
    public Animator m_tutor5;
    /// <summary>
    /// Tutorial screens indexed by tutor number; each index used by m_numTutor or the 0→1→2 chain
    /// needs an entry.
    /// </summary>
    public List<GameObject> ml_scene = new List<GameObject>();

    /// <summary>
    /// Singleton assigned in Awake; if several instances wake, the last one assigned is kept.
    /// </summary>
    public static C_Tutor instance { get; private set; }
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        m_currentTutor = 0;
        f_Init();
    }

    void Update()
    {
        if (m_isTutor == true)
        {
            if ( Input.GetMouseButtonDown(0))
            {
                // Screens 0, 1 and 2 form a chain: each click hides the current screen and shows
                // the next.
                if (m_currentTutor == 0)
                {
                    ml_scene[m_currentTutor].SetActive(false);
                    m_currentTutor = 1;
                    ml_scene[m_currentTutor].SetActive(true);
                    // Coroutines are started by name so StopCoroutine with the same string can end
                    // them on the next click.
                    StartCoroutine("f_tutor1");
                }
                else if (m_currentTutor == 1)
                {
                    StopCoroutine("f_tutor1");
                    ml_scene[m_currentTutor].SetActive(false);
                    m_currentTutor = 2;
                    ml_scene[m_currentTutor].SetActive(true);
                    StartCoroutine("f_tutor2");
                }
                else if (m_currentTutor == 2)
                {
                    // f_tutor2 restarts itself by name, so stopping by name ends the whole loop.
                    StopCoroutine("f_tutor2");
                    ml_scene[m_currentTutor].SetActive(false);
                    // With the flag cleared, further clicks are ignored until f_ShowTutor runs
                    // again.
                    m_isTutor = false;
                    C_Map.instance.mh_Menu.SetActive(false);
                    C_Map.instance.mh_game.SetActive(true);
                    C_GameController.instance.f_StartGame();

                    if (AdmobManager.Instance != null)
                    {
                        AdmobManager.Instance.ShowBanner();
                    }
                }
                else if (m_currentTutor == 3)
                {
                    ml_scene[m_currentTutor].SetActive(false);
                    m_isTutor = false;
                    C_Map.instance.mh_Menu.SetActive(false);
                    C_Map.instance.mh_game.SetActive(true);
                    C_GameController.instance.f_StartGame();

                    if (AdmobManager.Instance != null)
                    {
                        AdmobManager.Instance.ShowBanner();
                    }
                }
                else if (m_currentTutor == 4)
                {
                    ml_scene[m_currentTutor].SetActive(false);
                    m_isTutor = false;
                    // Screens 4–6 also set the static lose flag on C_GameController before
                    // starting the game; screens 2 and 3 do not.
                    C_GameController.lose = true;
                    C_Map.instance.mh_Menu.SetActive(false);
                    C_Map.instance.mh_game.SetActive(true);
                    C_GameController.instance.f_StartGame();

                    if (AdmobManager.Instance != null)
                    {
                        AdmobManager.Instance.ShowBanner();
                    }
                }
				else if (m_currentTutor == 5)
                {
                    ml_scene[m_currentTutor].SetActive(false);
                    m_isTutor = false;
                    C_GameController.lose = true;
                    C_Map.instance.mh_Menu.SetActive(false);
                    C_Map.instance.mh_game.SetActive(true);
                    C_GameController.instance.f_StartGame();

                    if (AdmobManager.Instance != null)
                    {
                        AdmobManager.Instance.ShowBanner();
                    }
                }
				else if (m_currentTutor == 6)
                {
                    ml_scene[m_currentTutor].SetActive(false);
                    m_isTutor = false;
                    C_GameController.lose = true;
                    C_Map.instance.mh_Menu.SetActive(false);
                    C_Map.instance.mh_game.SetActive(true);
                    C_GameController.instance.f_StartGame();

                    if (AdmobManager.Instance != null)
                    {
                        AdmobManager.Instance.ShowBanner();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides every tutorial screen; an empty list does nothing.
    /// </summary>
    void f_Init()
    {
        for (int i = 0; i < ml_scene.Count; i++)
        {
            ml_scene[i].SetActive(false);
        }
    }


    public void f_ShowTutor()
    {
        if (AdmobManager.Instance != null)
        {
            AdmobManager.Instance.HideBanner();
        }

        C_Map.instance.mh_Menu.SetActive(true);
        // The level's m_numTutor picks the screen; for example, 3 shows ml_scene[3] and plays
        // up_swipe on m_tutor4.
        m_currentTutor = C_Map.instance.m_currentLevel.m_numTutor;
        ml_scene[m_currentTutor].SetActive(true);
        C_Map.instance.mh_game.SetActive(false);
        if (m_currentTutor == 3)
        {
            m_tutor4.Play("up_swipe");
        }
        if (m_currentTutor == 4)
        {
            m_tutor5.Play("down_swipe");
        }
        // Until f_Zadergka runs 0.2s later, Update ignores mouse presses.
        Invoke("f_Zadergka", 0.2f);
    }

    void f_Zadergka()
    {
        m_isTutor = true;
    }

    /// <summary>
    /// Plays both step-1 animations once and finishes after one frame.
    /// </summary>
    IEnumerator f_tutor1()
    {
        m_tutor1_1.Play("horiz_swipe");
        m_tutor1_2.Play("tap");
        yield return null;
    }

    /// <summary>
    /// Alternates up and down swipes every 1.5s; starting a new copy of itself before ending keeps
    /// it looping until stopped by name.
    /// </summary>
    IEnumerator f_tutor2()
    {
        m_tutor2.Play("up_swipe");
        yield return new WaitForSeconds(1.5f);
        m_tutor2.Play("down_swipe");
        yield return new WaitForSeconds(1.5f);
        StartCoroutine("f_tutor2");

    }
}
