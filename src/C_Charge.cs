/*
 * Activates all three halos at start, then each frame copies whether m_halo and m_haloPress are
 * active into the controller's static pump-ready and press-ready flags; m_halo2 is not checked.
 */
using UnityEngine;
using UnityEngine.UI;

public class C_Charge : MonoBehaviour {
    public GameObject m_halo,m_halo2, m_haloPress;
    
    // Use this for initialization
    void Start () {
        m_halo.SetActive(true);
        m_halo2.SetActive(true);
        m_haloPress.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
        if (m_halo.activeSelf)
            C_GameController.m_pumpReady = true;
        else
            C_GameController.m_pumpReady = false;

        if (m_haloPress.activeSelf)
            C_GameController.m_pressReady = true;
        else
            C_GameController.m_pressReady = false;
        
    }
}
