/*
 * Plays an intro, starts its audio one second after Start, and loads the "base" scene on the first
 * tap or when f_finishIntro is called; m_skip stops a second load after a tap.
 */
using UnityEngine;

public class C_Intro : MonoBehaviour {

	private bool m_skip;
	public MeshRenderer mh_skipRend;
	public TextMesh mh_textMesh;
	public AudioSource m_audio;

	void Start () {
		m_skip = false;
		mh_skipRend.sortingOrder = 50;
		Invoke ("f_AudioStart", 1f);
	}

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			m_skip = true;
			mh_textMesh.text = "Loading ....";
			m_audio.Stop();
			Application.LoadLevel("base");
		}
	}

	public void f_finishIntro()
	{
		if (!m_skip) {
			mh_textMesh.text = "Loading ....";
			Application.LoadLevel ("base");
		}
	}

	private void f_AudioStart()
	{
		m_audio.Play ();
	}
}
