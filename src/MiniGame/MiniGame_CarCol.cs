/*
 * Scores a car point and moves the ball on each MiniGameBall trigger entry.
 */
using UnityEngine;

public class MiniGame_CarCol : MonoBehaviour {

	public MiniGameManager		_MiniGameManager;

	void OnTriggerEnter(Collider other){
		if(other.tag == "MiniGameBall"){
			_MiniGameManager.GetPoint_Car ();	
		}
	}
}
