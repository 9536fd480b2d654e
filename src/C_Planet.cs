/*
 * Represents one map planet. When chosen through C_Map, it spawns one level panel from
 * C_Map.instance.mh_panel every 0.2 s, and f_Destroy later removes them. f_Passed checks whether
 * every level has a star and recolours the label if so, and f_NextLevel finds the level after
 * C_Map's current one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C_Planet : MonoBehaviour {
	public GameObject m_marker;
	public TextMesh m_text;
	public string m_namePlanet;
	public GameObject m_newPS;

	/// <summary>
	/// Panels spawned by f_Choose; held here until f_Destroy destroys them and clears the list.
	/// </summary>
	List<GameObject> ml_panel = new List<GameObject>();
	public List<C_Level> ml_levels = new List<C_Level>();
	
	/// <summary>
	/// Star total from the previous planet that C_Map.f_disableMarker requires before it unlocks
	/// this one.
	/// </summary>
	public int m_amountStarOpen;
	
	void Awake () {
		m_newPS.SetActive(false);
	}
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void f_ChoosePlanet() {
		StartCoroutine ("f_Choose");
	}
	
	IEnumerator f_Choose() {
		// Locked or hidden planets, whose marker is off, spawn no panels.
		if (m_marker.activeSelf == false)
			yield break;
		for (int i = 0; i < ml_levels.Count; i++) {
			// Panels stack downward 20 units apart: level 0 sits at y 198 and level 1 at 178.
			GameObject _panel = Instantiate (C_Map.instance.mh_panel, new Vector3 (0, 198-i*20, -250), Quaternion.identity) as GameObject;
			
			_panel.transform.FindChild ("branch_name").GetComponent<TextMesh>().text = ml_levels [i].m_nameBranch;
			_panel.transform.FindChild ("mission1").GetComponent<TextMesh>().text = ml_levels[i].m_Star1;
			_panel.transform.FindChild ("mission2").GetComponent<TextMesh>().text = ml_levels[i].m_Star2;
			_panel.transform.FindChild ("mission3").GetComponent<TextMesh>().text = ml_levels[i].m_Star3;
			
			C_Panel mc_panel = _panel.GetComponent<C_Panel>();
			mc_panel.m_level = ml_levels[i];
			for (int star=0; star< mc_panel.ml_stars.Count; star++) {
				if (ml_levels[i].m_GetStars > star) {
					mc_panel.ml_stars[star].SetActive(true);
				}else {
					mc_panel.ml_stars[star].SetActive(false);
				}
			}
			
			ml_panel.Add (_panel);
			// Only the panel at index 3 keeps its close_panel child.
			if (i != 3)
				_panel.transform.FindChild ("close_panel").gameObject.SetActive (false);
			yield return new WaitForSeconds (0.2f);
		}
	}
	
	public void f_Destroy () {
		for (int i = 0; i < ml_panel.Count; i++) {
			Destroy(ml_panel[i]);
		} 
		ml_panel.Clear ();
		
	
	}

	
	public void f_DisableMarker (bool _flag) {
		m_marker.SetActive (_flag);
	}
	
	public bool f_Passed () {
		bool _result = true;
		for (int i = 0; i < ml_levels.Count; i++) {
			if (ml_levels[i].m_GetStars == 0) {
				_result = false;
			}
		}
		
		if (_result) {
			m_text.transform.parent.GetComponent<SpriteRenderer> ().color = new Color (210.0f/255, 81.0f/255, 11.0f/255);
			m_text.color = new Color (210.0f/255, 81.0f/255, 11.0f/255);
		}
		
		
		return _result;
	}
	
	public C_Level f_NextLevel () {
		// IndexOf gives -1 when the current level is not on this planet, so the first level is
		// returned.
		int index = ml_levels.IndexOf (C_Map.instance.m_currentLevel);
		
		index++;
		if (index >= ml_levels.Count) {
			return null;
		}else {
			return ml_levels[index];
		}
		
	}

}
