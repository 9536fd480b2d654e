/*
 * On each tap, raycasts at the touched world point and loads the "base" scene if the hit object is
 * tagged "play".
 */
using UnityEngine;

public class C_MainMenu : MonoBehaviour {
	private RaycastHit2D hit;
	
	void Start () {

	}
	
	void Update () {
		f_Key_Control ();
	}

	void f_Key_Control()
	{
		if (Input.GetMouseButtonDown (0)) {
			hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			if (hit.collider != null && hit.collider.gameObject.tag == "play") {
				Application.LoadLevel ("base");
			} 
		}
	}
}
