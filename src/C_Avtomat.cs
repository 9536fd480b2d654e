/*
 * Coroutine firing at one target: each cycle flashes the muzzle and the target's "mark" child,
 * then adds one to the target's shot counter, repeating while isTouch stays true and the target
 * exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C_Avtomat : MonoBehaviour { 
    public bool isTouch;
    public GameObject muzzle;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public IEnumerator f_Shot(GameObject gmo, int id)
    {
        while (isTouch && gmo != null)
        {
            muzzle.GetComponent<SpriteRenderer>().enabled = true;
            gmo.transform.Find("mark").GetComponent<SpriteRenderer>().enabled = true;
            yield return new WaitForSeconds(0.05f);
            muzzle.GetComponent<SpriteRenderer>().enabled = false;
            yield return new WaitForSeconds(0.05f);
            // Checked again because the target can be destroyed during the two waits; id 0, 1 and
            // 3 pick the counting component, id 2 counts only while the fluid is frozen, and any
            // other id counts nothing.
            if (gmo != null)
            {
                gmo.transform.Find("mark").GetComponent<SpriteRenderer>().enabled = false;
                if(id == 0)
                    gmo.GetComponent<C_HeavyBandit>().count_shot++;
                else if(id == 1)
                    gmo.GetComponent<C_SimpleBandit>().count_shot++;
                else if(id == 2)
                {
                    if (gmo.GetComponent<C_Fluid>().is_froze)
                        gmo.GetComponent<C_Fluid>().count_shot++;
                }
                else if (id == 3)
                    gmo.GetComponent<C_Souznik>().count_shot++;
            }
            yield return null;
        }
    }
}
