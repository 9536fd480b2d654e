/*
 * Public handlers for this object's Animator: the pump and press start handlers change its
 * playback rate using the level's charging value, and the end handlers restore speed 1, restart
 * the matching charge sound and turn the halo objects and their animators back on.
 */
using UnityEngine;

public class C_AnimationEvents : MonoBehaviour {
    public GameObject m_animHalo,
            m_animHalo2;
    public Animator m_animIndikatorPupm,
            m_animIndikatorPupm2;
    public AudioSource m_star;

    public void f_PumpStart() {
        GetComponent<Animator>().SetBool("charge",false);
        // Playback rate is 3 divided by m_speedCharging, so a value of 6 gives speed 0.5 and the
        // clip runs at half its normal rate.
        GetComponent<Animator>().speed = 3f/C_GameController.instance.m_currentLevel.m_speedCharging;
        m_animHalo.SetActive(false);
        m_animHalo2.SetActive(false);
    }
    public void f_PumpEnd() {
        GetComponent<Animator>().speed = 1;
        if (C_Map.instance.m_startGame) {
            // Stop before Play restarts the clip from its beginning even if it is still playing;
            // the sound is skipped until the map's m_startGame flag is set.
            C_GameController.instance.drag_charge.Stop();
            C_GameController.instance.drag_charge.Play();
        }
        m_animHalo.SetActive(true);
        m_animHalo2.SetActive(true);
        m_animHalo.GetComponent<Animator>().enabled = true;
        m_animHalo2.GetComponent<Animator>().enabled = true;
    }
    public void f_finishDrag() {
        m_animIndikatorPupm.SetBool("charge",true);
        m_animIndikatorPupm2.SetBool("charge",true);
    }
    public void f_PressStart() {
        GetComponent<Animator>().speed = 3f/C_GameController.instance.m_currentLevel.m_speedCharging;
    }
    public void f_DisableHalo() {
        m_animHalo.GetComponent<Animator>().enabled = false;
        m_animHalo2.GetComponent<Animator>().enabled = false;
    }
    public void f_DisableHaloPress() {
        m_animHalo.SetActive(false);
        m_animHalo.GetComponent<Animator>().enabled = false;
    }

    public void f_PressEnd() {
        GetComponent<Animator>().speed = 1;
        if (C_Map.instance.m_startGame) {
            C_GameController.instance.press_charge.Stop();
            C_GameController.instance.press_charge.Play();
        }
        m_animHalo.SetActive(true);
        m_animHalo.GetComponent<Animator>().enabled = true;
    }

    public void f_AudioStar() {
        m_star.Stop();
        m_star.Play();
    }

    public void f_DisWrongInd(){gameObject.SetActive(false); }
}
