/*
 * Empty marker component for one map page of planets; C_Map shows these pages one at a time.
 */
using UnityEngine;

public class C_PlanetSystem : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
