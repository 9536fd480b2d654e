/*
 * Each method clears one Animator bool on this object (drag, up, press or teleport); nothing here
 * calls them, matching C_Press's animation-event method.
 */
using UnityEngine;

public class C_Reset : MonoBehaviour {
	void Start () {
	
	}
	
	void f_ResetDrag () {
		gameObject.GetComponent<Animator>().SetBool ("drag" , false);
	}
	
	void f_ResetUp () {
		gameObject.GetComponent<Animator>().SetBool ("up" , false);
	}
	void f_Resetress () {
		gameObject.GetComponent<Animator>().SetBool ("press" , false);
	}
	
	void f_ResetTeleport () {
		gameObject.GetComponent<Animator>().SetBool ("teleport" , false);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
