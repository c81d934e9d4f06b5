/*
 * Reactivates this game object, either immediately or after cancelling any pending RespawnBullet
 * invoke.
 */
using UnityEngine;

public class Respawn : MonoBehaviour {

	public void RespawnBullet(){
		this.gameObject.SetActive (true);
	}

	public void ResetBullet(){
		// Cancelling first stops a scheduled RespawnBullet from firing again after the reset.
		CancelInvoke ("RespawnBullet");
		this.gameObject.SetActive (true);
	}
}
