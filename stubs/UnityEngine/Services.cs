// Stand-in for the Unity engine's static services: time, input, ray casts, saved preferences,
// logging and scene loading.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double m_time;

		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)m_time; } }
	}

	public enum KeyCode { None, Escape }

	/// <summary>
	/// The host gives a press, a release or a key for one frame; the mouse stays where it was put.
	/// </summary>
	public static class Input
	{
		internal static bool m_down, m_up;
		internal static KeyCode m_key;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && m_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && m_up; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && m_key == key; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, ~0);
		}

		/// <summary>
		/// The nearest enabled box that the ray (along +z) enters within maxDistance, on the layers of
		/// the mask.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float lf_best = float.PositiveInfinity;
			foreach (GameObject g in Engine.f_Live())
			{
				BoxCollider lc_box = g.GetComponent<BoxCollider>();
				if (lc_box == null || !lc_box.enabled || (layerMask & (1 << g.layer)) == 0)
					continue;
				Vector3 lv_scale = g.transform.lossyScale;
				Vector3 lv_centre = g.transform.position;
				Vector3 lv_half = Vector3.Scale(lv_scale, lc_box.size) / 2f;
				if (Math.Abs(ray.origin.x - lv_centre.x) > Math.Abs(lv_half.x) || Math.Abs(ray.origin.y - lv_centre.y) > Math.Abs(lv_half.y))
					continue;
				float lf_far = lv_centre.z + Math.Abs(lv_half.z) - ray.origin.z;
				float lf_dist = Math.Max(0f, lv_centre.z - Math.Abs(lv_half.z) - ray.origin.z);
				if (lf_far < 0 || lf_dist > maxDistance || lf_dist >= lf_best)
					continue;
				lf_best = lf_dist;
				hitInfo.collider = lc_box;
				hitInfo.point = ray.origin + ray.direction * lf_dist;
			}
			return hitInfo.collider != null;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// Only the zero direction that the scripts use: the nearest (lowest z) enabled 2D box that
		/// holds the point.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D lh_hit = new RaycastHit2D();
			float lf_bestZ = float.PositiveInfinity;
			foreach (GameObject g in Engine.f_Live())
			{
				foreach (Collider2D c in g.f_All<Collider2D>())
				{
					Vector3 lv_scale = g.transform.lossyScale;
					Vector3 lv_pos = g.transform.position;
					if (!c.enabled || Math.Abs(origin.x - lv_pos.x) > Math.Abs(c.size.x * lv_scale.x) / 2f || Math.Abs(origin.y - lv_pos.y) > Math.Abs(c.size.y * lv_scale.y) / 2f)
						continue;
					if (lv_pos.z < lf_bestZ)
					{
						lf_bestZ = lv_pos.z;
						lh_hit.collider = c;
					}
				}
			}
			return lh_hit;
		}
	}

	/// <summary>
	/// Kept in a file (Engine.prefsPath), so that a later run sees what an earlier one saved.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> ml_values;
		static string m_loadedFrom;

		static Dictionary<string, string> f_Values()
		{
			if (ml_values == null || m_loadedFrom != Engine.prefsPath)
			{
				ml_values = new Dictionary<string, string>();
				m_loadedFrom = Engine.prefsPath;
				if (File.Exists(Engine.prefsPath))
					foreach (string line in File.ReadAllLines(Engine.prefsPath))
						if (line.IndexOf('=') > 0)
							ml_values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
			}
			return ml_values;
		}

		static void f_Set(string key, string value)
		{
			f_Values()[key] = value;
			List<string> ll_lines = new List<string>();
			foreach (KeyValuePair<string, string> p in ml_values)
				ll_lines.Add(p.Key + "=" + p.Value);
			File.WriteAllLines(Engine.prefsPath, ll_lines);
		}

		public static bool HasKey(string key) { return f_Values().ContainsKey(key); }
		public static void SetString(string key, string value) { f_Set(key, value); }
		public static void SetInt(string key, int value) { f_Set(key, value.ToString()); }

		public static string GetString(string key)
		{
			string ls_value;
			return f_Values().TryGetValue(key, out ls_value) ? ls_value : "";
		}

		public static int GetInt(string key)
		{
			int li_value;
			return int.TryParse(GetString(key), out li_value) ? li_value : 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		/// <summary>
		/// Loads at the end of the frame, as the engine does.
		/// </summary>
		public static void LoadLevel(string name) { Engine.m_loadLevel = name; }
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("vibrate"); }
	}
}
