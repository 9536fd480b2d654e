/*
 * Makes a sprite, a text mesh or both on this object pulse by lowering alpha 0.03 per frame until
 * it is no longer above 0.7, then raising it until it reaches 1, after which each coroutine starts
 * itself again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C_Blink : MonoBehaviour
{
    SpriteRenderer m_sprRend;
    TextMesh m_textMesh;
    bool m_start;


    // Use this for initialization
    void Start ()
    {
        m_sprRend = GetComponent<SpriteRenderer>();
        m_textMesh = GetComponent<TextMesh>();
        m_start = true;

        if (m_sprRend != null)
        {
            StartCoroutine("f_Blink");
        }
        if(m_textMesh != null)
        {
            StartCoroutine("f_BlinkText");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Deactivating the GameObject stops its coroutines and OnDisable clears m_start, so the
        // first Update after reactivation restarts the pulse; Start has already set the flag, so
        // no second loop begins there.
        if (!m_start)
        {
            m_start = true;
            if (m_sprRend != null)
            {
                StartCoroutine("f_Blink");
            }
            if (m_textMesh != null)
            {
                StartCoroutine("f_BlinkText");
            }
        }

    }

    void OnDisable()
    {
        m_start = false;
    }

    IEnumerator f_Blink()
    {
        while (m_sprRend.color.a > 0.7f)
        {
            m_sprRend.color -= new Color(0, 0, 0, 0.03f);
            yield return null;
        }

        while (m_sprRend.color.a < 1f)
        {
            m_sprRend.color += new Color(0, 0, 0, 0.03f);
            yield return null;
        }

        StartCoroutine("f_Blink");
    }
    IEnumerator f_BlinkText()
    {
        while (m_textMesh.color.a > 0.7f)
        {
            m_textMesh.color -= new Color(0, 0, 0, 0.03f);
            yield return null;
        }

        while (m_textMesh.color.a < 1f)
        {
            m_textMesh.color += new Color(0, 0, 0, 0.03f);
            yield return null;
        }
        StartCoroutine("f_BlinkText");
    }
}
