using UnityEngine;

public class C_CopyCar : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Context-menu action that places four copies of the active object named "base" at the world
    /// origin.
    /// </summary>
    [ContextMenu("CopyCar")]
    void f_CopyCar()
    {
        GameObject copy = GameObject.Find("base");
        for(int i = 1; i < 5; i++)
        {
            Instantiate(copy, Vector3.zero, Quaternion.identity);
        }
    }
}
