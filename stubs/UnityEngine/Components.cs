// Stand-in for the Unity engine's built-in components. Nothing is drawn, played or simulated: each
// one holds the state that the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class TextAsset : Object { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>
	/// Keeps the bools that are set and the last state played; no clip runs.
	/// </summary>
	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, bool> ml_bools = new Dictionary<string, bool>();
		public float speed = 1f;
		public string state = "";

		public void SetBool(string name, bool value) { ml_bools[name] = value; }
		public bool GetBool(string name) { bool lb_value; return ml_bools.TryGetValue(name, out lb_value) && lb_value; }
		public void Play(string stateName) { state = stateName; }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>
	/// An orthographic camera looking along +z: a screen pixel maps to world units around the
	/// camera's position.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int pixelWidth = 1100, pixelHeight = 1100;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.ml_objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy && !g.m_destroyed && g.GetComponent<Camera>() != null)
						return g.GetComponent<Camera>();
				return null;
			}
		}

		float f_UnitsPerPixel() { return orthographicSize * 2f / pixelHeight; }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 lv_cam = transform.position;
			return new Vector3(lv_cam.x + (position.x - pixelWidth / 2f) * f_UnitsPerPixel(), lv_cam.y + (position.y - pixelHeight / 2f) * f_UnitsPerPixel(), lv_cam.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 lv_cam = transform.position;
			return new Vector3((position.x - lv_cam.x) / f_UnitsPerPixel() + pixelWidth / 2f, (position.y - lv_cam.y) / f_UnitsPerPixel() + pixelHeight / 2f, position.z - lv_cam.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, 0, 1));
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	/// <summary>
	/// Every 2D collider here is a box, the polygon one included.
	/// </summary>
	public class Collider2D : Component
	{
		public bool enabled = true;
		public Vector2 size = new Vector2(1, 1);
	}

	public class BoxCollider2D : Collider2D { }

	public class PolygonCollider2D : Collider2D { }
}
