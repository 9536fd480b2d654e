/*
 * Serializable settings for one level, edited in the Inspector; m_GetStars is hidden there.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class C_Level {
	public string m_nameBranch;
	public bool m_tutor;
	public int m_numTutor;
	public List<int> ml_mobsChance = new List<int>();
	public List<int> ml_mobsChanceSimple = new List<int>();
	public float m_speedCharging;
	public string m_Star1;
	public string m_Star2;
	public string m_Star3;
	public int m_summa;
	public int m_limitHealth;
	public int m_Souznik;
	public int m_respawnMedkit;
	public int m_respawFire;
	public int m_respawnFreez;
	[HideInInspector]public int m_GetStars;
}
