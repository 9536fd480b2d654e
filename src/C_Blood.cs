/*
 * Static flags let other code trigger effects: setting yushka adds 0.3333 to this sprite's alpha
 * three times, then lowers it by 0.1 ten times over about a second, and setting slim shows mh_slim
 * for 2.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C_Blood : MonoBehaviour {
    public static bool yushka;

    public static bool yushka1 = true;

    public GameObject mh_slim;
    public static bool slim;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (yushka && yushka1)
        {
            StartCoroutine(f_Blood());
        }

        if(slim)
        {
            slim = false;
            StartCoroutine("f_Slim");
        }
    }

    public IEnumerator f_Blood()
    {
        // Both flags are cleared before the first yield, so Update calls on other instances in the
        // same frame see yushka false and only one fade starts until yushka1 is restored.
        yushka1 = false;
        yushka = false;

        for(int i = 0; i < 3; i++)
        {
            gameObject.GetComponent<SpriteRenderer>().color += new Color(0f, 0f, 0f, 0.3333f) ;
            yield return new WaitForSeconds(0.01f);
        }

        for(int i = 10; i > 0; i--)
        {
            gameObject.GetComponent<SpriteRenderer>().color -= new Color(0f, 0f, 0f, 0.1f);
            yield return new WaitForSeconds(0.1f);
        }

        yushka1 = true;
    }

    IEnumerator f_Slim()
    {
        mh_slim.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        mh_slim.SetActive(false);
    }

}
