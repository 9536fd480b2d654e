using UnityEngine;

public class C_Press : MonoBehaviour {
	void Start () {
	
	}
	
	/// <summary>
	/// Called by an animation event; clears both press flags on the Animator.
	/// </summary>
	void f_Reset_Press () {
		gameObject.GetComponent<Animator>().SetBool ("press" , false);
		gameObject.GetComponent<Animator>().SetBool ("press_fluid" , false);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
