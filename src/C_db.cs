/*
 * Editor context-menu action that parses a pipe-separated level table from db_file.txt into
 * C_Level objects and stores them on mc_map's planets. The first line is skipped, and each later
 * row becomes one level. Levels are grouped four per planet in ml_planet order, and each planet's
 * list is cleared just before it is filled. Mob chances are stored as running totals, with the
 * second set scaled toward 100. f_Init only forwards to C_Map's saved-game loader.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class C_db : MonoBehaviour 
{
	public TextAsset dbFile;

	public C_Map mc_map;
	private C_Planet mc_planet;
	private C_Level mc_level;

	public static C_db instance { get; private set; }
	void Awake ()
	{
		instance = this;

	}

	[ContextMenu("DownLoadMap")]
	public void f_Dowlload()
	{
		// Path is relative to the process working directory; dbFile is not read here.
		StreamReader lc_sr = new StreamReader("db_file.txt");
		List<string> ml_stringMap = new List<string>();
		while(lc_sr.EndOfStream == false)
		{
			ml_stringMap.Add(lc_sr.ReadLine());
		}
		lc_sr.Close();

		int li_SectionCount = 0;
		int li_LevelCount = 0;
		mc_planet = mc_map.ml_planet[li_SectionCount].GetComponent<C_Planet>();
		mc_planet.ml_levels.Clear();
		for (int i = 1; i < ml_stringMap.Count; i++) 
		{
			mc_level = new C_Level();
			li_LevelCount ++;
			// Rows 1–4 go to ml_planet[0], and row 5 starts ml_planet[1]; more rows than planets ×
			// 4 index past ml_planet.
			if(li_LevelCount > 4)
			{
				li_LevelCount = 1;
				li_SectionCount ++;
				mc_planet = mc_map.ml_planet[li_SectionCount].GetComponent<C_Planet>();
				mc_planet.ml_levels.Clear();
			}

			string[] larr_string = ml_stringMap[i].Trim().Split('|');
			mc_level.m_nameBranch = larr_string[0].Trim(); 
			// Any tutor field other than "0" sets m_tutor to true.
			if(larr_string[1].Trim() == "0")
			{
				mc_level.m_tutor = false;
			}
			else
			{
				mc_level.m_tutor = true;
			}
			string[] lStr_SlagayshieMobsChance = larr_string[2].Split(',');

			mc_level.ml_mobsChance.Clear();
			int li_ChanceMaxSlagaemoe = 0;
			// Stores running totals, so weights "10,30,60" become 10, 40, 100.
			for (int j = 0; j < lStr_SlagayshieMobsChance.Length; j++) 
			{
				li_ChanceMaxSlagaemoe += int.Parse(lStr_SlagayshieMobsChance[j].Trim());
				mc_level.ml_mobsChance.Add(li_ChanceMaxSlagaemoe);
			}

			string[] lstr_numberOneGameItems = larr_string[3].Split(',');
			mc_level.m_respawnMedkit = int.Parse(lstr_numberOneGameItems[0].Trim()) ;
			mc_level.m_respawFire = int.Parse(lstr_numberOneGameItems[1].Trim()) ;
			mc_level.m_respawnFreez = int.Parse(lstr_numberOneGameItems[2].Trim()) ;
			// A respawn value of zero is replaced by 99.
			if(mc_level.m_respawnMedkit == 0)
				mc_level.m_respawnMedkit = 99;
			if(mc_level.m_respawFire == 0)
				mc_level.m_respawFire = 99;
			if(mc_level.m_respawnFreez == 0)
				mc_level.m_respawnFreez = 99;
			mc_level.m_speedCharging = int.Parse(larr_string[4].Trim()) ;


			mc_level.m_Star1 = larr_string[5].Trim() ;
			mc_level.m_Star2 = larr_string[6].Trim() ;
			mc_level.m_Star3 = larr_string[7].Trim() ;
			mc_level.m_summa = int.Parse(larr_string[8].Trim()) ;
			mc_level.m_limitHealth = int.Parse(larr_string[9].Trim()) ;
			mc_level.m_Souznik = int.Parse(larr_string[10].Trim()) ;

			string[] lStr_SlagayshieMobsChanceSimple = larr_string[11].Split(',');
			mc_level.ml_mobsChanceSimple.Clear();
			int li_ChanceSimpleMaxSlagaemoe = 0;
			for (int j = 0; j < lStr_SlagayshieMobsChanceSimple.Length; j++) 
			{
				// Reuses the first loop's accumulator as a temporary; it is reset to 0 before the
				// scaling pass.
				li_ChanceMaxSlagaemoe = int.Parse(lStr_SlagayshieMobsChanceSimple[j].Trim());
				li_ChanceSimpleMaxSlagaemoe += li_ChanceMaxSlagaemoe;
				mc_level.ml_mobsChanceSimple.Add(li_ChanceMaxSlagaemoe);
			}

			float lf_chanseDevider = 0;
			if(li_ChanceSimpleMaxSlagaemoe != 0)
			{
				// If all weights are zero, the divider stays 0 and every entry becomes 0.
				lf_chanseDevider = 100f / li_ChanceSimpleMaxSlagaemoe;
			}
			li_ChanceMaxSlagaemoe = 0;
			for (int j = 0; j < mc_level.ml_mobsChanceSimple.Count; j++) 
			{
				// Each step truncates: weights 1,1,1 give a divider of 33.33 and entries 33, 66,
				// 99.
				li_ChanceMaxSlagaemoe += (int)(lf_chanseDevider * mc_level.ml_mobsChanceSimple[j]);
				mc_level.ml_mobsChanceSimple[j] = li_ChanceMaxSlagaemoe;
			}

			mc_level.m_numTutor = int.Parse(larr_string[12].Trim()) ;
			mc_planet.ml_levels.Add(mc_level);
		}
	}

	public void f_Init()
	{
		C_Map.instance.f_LoadSavedGame();
	}
}
