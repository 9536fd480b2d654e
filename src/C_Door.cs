using UnityEngine;

/// <summary>
/// No logic of its own. The fields hold door state that is set from the Inspector or by other code.
/// </summary>
public class C_Door : MonoBehaviour
{
    public bool isBusy;
    public bool isBusy_froze;
    public int id;
    public GameObject gmo;
    public ParticleSystem freeze;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
