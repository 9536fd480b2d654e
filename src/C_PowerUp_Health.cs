/*
 * Health pickup that drops 5.5 units, plays power and bounces 0.5 up and down. After life_time
 * seconds it fades and destroys itself, and it is removed at once while C_GameController.lose or
 * fire_around is true. All movement pins z to -2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C_PowerUp_Health : MonoBehaviour {
	
	public int id;
	
	public static bool create_access = true;
	
	public AudioSource power;
	
	public float respawn_time = 30.0f;
	public float life_time = 10.0f;
	
	private float smoofing_power = 10.0f;
	
	private float padenie = 5.5f;
	private float podskok =0.5f;
	
	void Start ()
	{
		StartCoroutine (f_DestroyEnemys ());
		
		StartCoroutine (f_HealthDown ());
	}
	
	void Update ()
	{
		if (C_GameController.lose) {
			Destroy (gameObject);
		}
		
		if (C_GameController.fire_around) {
			Destroy (gameObject);
		}
	}
	
	public IEnumerator f_DestroyEnemys ()
	{
		
		yield return new WaitForSeconds (life_time);
		
		// Fifty 0.02 alpha steps, one every 0.02 s, take about one second to clear an opaque
		// sprite before Destroy.
		for (int j = 50; j > 0; --j) {
			gameObject.GetComponent<SpriteRenderer> ().color -= new Color (0, 0, 0, 0.02f);
			yield return new WaitForSeconds (0.02f);
		}
		Destroy (gameObject);
	}
	
	IEnumerator f_HealthDown ()
	{
		float pos_y = gameObject.transform.position.y;
		
		// At 10 units per second the 5.5 unit fall lasts about 0.55 s; each loop stops once within
		// 0.05 of its target.
		while (Vector3.Distance(gameObject.transform.position, new Vector3(gameObject.transform.position.x, (pos_y-padenie), -2.0f)) > 0.05f)
		{
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, new Vector3(gameObject.transform.position.x,(pos_y-padenie),-2.0f), smoofing_power*Time.deltaTime);
			
			yield return null;
		}
		
		
		
		power.Play ();
		
		float pos_y2 = gameObject.transform.position.y;
		
		while (Vector3.Distance(gameObject.transform.position, new Vector3(gameObject.transform.position.x, (pos_y2+podskok), -2.0f)) > 0.05f)
		{
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, new Vector3(gameObject.transform.position.x,(pos_y2+podskok),-2.0f), 2.0f*Time.deltaTime);
			
			yield return null;
		}
		
		
		// pos_y is reused as the top of the bounce, so the last leg returns 0.5 down from there at
		// 1 unit per second.
		pos_y = gameObject.transform.position.y;
		
		while (Vector3.Distance(gameObject.transform.position, new Vector3(gameObject.transform.position.x, (pos_y-podskok), -2.0f)) > 0.05f)
		{
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, new Vector3(gameObject.transform.position.x,(pos_y-podskok),-2.0f), 1.0f*Time.deltaTime);
			
			yield return null;
		}
		
	}
}
