/*
 * Keeps itself alive across scene loads, starts the ad manager on Start, and offers a static gate
 * that requests an interstitial at most once per 90 seconds of game time.
 */
using UnityEngine;
using UnityEngine.UI;

public class C_StartGoogle : MonoBehaviour
{
    public static float m_Time;
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    void Start()
    {
        ManagerGoogle.Instance.Init();
        m_Time = Time.time;

        Invoke("f_Load", 3);
    }
    public void f_Load()
    {
    }
    public static void f_InterStart()
    {
        // m_Time starts at the Start time, so a Start at 2 s blocks every call before 92 s.
        if (m_Time + 90f < Time.time)
        {
            Debug.Log("InterStart");
            m_Time = Time.time;
            if (AdmobManager.Instance != null)
            {
                ManagerGoogle.Instance.ShowFullscreenBanner();
            }
            
        }
    }
    
}
