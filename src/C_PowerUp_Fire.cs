/*
 * Fire pickup that falls 5.5 units, plays its sound and bounces by 0.5, then fades and destroys
 * itself after life_time seconds. C_GameController.lose or fire_around being true removes it at
 * once. Unlike the other pickups, it keeps its own z position while moving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C_PowerUp_Fire : MonoBehaviour {
	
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
		
		// Alpha drops by 0.02 fifty times, 0.02 s apart: roughly one second from opaque to
		// invisible.
		for (int j = 50; j > 0; --j) {
			gameObject.GetComponent<SpriteRenderer> ().color -= new Color (0, 0, 0, 0.02f);
			yield return new WaitForSeconds (0.02f);
		}
		Destroy (gameObject);
	}
	
	IEnumerator f_HealthDown ()
	{
		float pos_y = gameObject.transform.position.y;
		
		// Falls at 10 units per second until within 0.05 of pos_y - 5.5; the target z is read from
		// the current position each frame.
		while (Vector3.Distance(gameObject.transform.position, new Vector3(gameObject.transform.position.x, (pos_y-padenie), gameObject.transform.position.z)) > 0.05f)
		{
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, new Vector3(gameObject.transform.position.x,(pos_y-padenie), gameObject.transform.position.z), smoofing_power*Time.deltaTime);
			
			yield return null;
		}
		
		
		
		power.Play ();
		
		float pos_y2 = gameObject.transform.position.y;
		
		// Bounces up 0.5 at 2 units per second, then down 0.5 at 1 unit per second, both measured
		// from the position reached.
		while (Vector3.Distance(gameObject.transform.position, new Vector3(gameObject.transform.position.x, (pos_y2+podskok), gameObject.transform.position.z)) > 0.05f)
		{
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, new Vector3(gameObject.transform.position.x,(pos_y2+podskok),gameObject.transform.position.z), 2.0f*Time.deltaTime);
			
			yield return null;
		}
		
		
		pos_y = gameObject.transform.position.y;
		
		while (Vector3.Distance(gameObject.transform.position, new Vector3(gameObject.transform.position.x, (pos_y-podskok), gameObject.transform.position.z)) > 0.05f)
		{
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, new Vector3(gameObject.transform.position.x,(pos_y-podskok),gameObject.transform.position.z), 1.0f*Time.deltaTime);
			
			yield return null;
		}
		
	}
}
