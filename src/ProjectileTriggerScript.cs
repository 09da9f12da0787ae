/*
 * Passes any Projectile-tagged collider that enters this trigger to the parent's
 * PlayerScript.handleProjectile.
 */
using UnityEngine;

public class ProjectileTriggerScript : MonoBehaviour {

	private void OnTriggerEnter2D(Collider2D other) {
        if(other.CompareTag("Projectile")) {
	        transform.parent.GetComponent<PlayerScript>().handleProjectile(other);
        }
	}

}
