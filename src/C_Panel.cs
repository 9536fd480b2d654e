/*
 * Holds the level a spawned panel starts when clicked, and the star icons f_Choose lights.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_Panel : MonoBehaviour {
	public C_Level m_level;
	public List<GameObject> ml_stars = new List<GameObject>();

	void Start () {
		
	}
	
	void Update () {
		
	}
}
