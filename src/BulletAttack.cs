/*
 * Projectile that adds a constant force along its local x every frame, reversed if the object
 * named Captain Capistrano faces left. A Player-tagged collider entering its trigger gets
 * TakeDamageFromCreatures(1), and the projectile destroys itself after 5 s.
 */
using UnityEngine;
using System.Collections;

public class BulletAttack : MonoBehaviour {
	private Capistrano theCapistrano;
	float fSpeed = 100;
	
	// Use this for initialization
	void Start () {
		GameObject g = GameObject.Find("Captain Capistrano");
		theCapistrano = g.GetComponent<Capistrano>();
		StartCoroutine(DestroyAfterThisTime(5));
		if(theCapistrano  && theCapistrano.GetDirection == Capistrano.eDirection.eDirection_Left) {
			fSpeed = fSpeed * -1;
			}
	}
	
	// Update is called once per frame
	void Update () {
		rigidbody.AddRelativeForce(new Vector3(fSpeed, 0, 0));
	}
	
	void OnTriggerEnter(Collider thePlayer) {
		if(thePlayer.tag == "Player") {
			AIScript c = thePlayer.GetComponent<AIScript>();
			if(c) { c.TakeDamageFromCreatures(1, transform); }
		}
	}

    IEnumerator DestroyAfterThisTime(float fTime) {
		yield return new WaitForSeconds(fTime);
		Destroy(this.gameObject);
	}
}
