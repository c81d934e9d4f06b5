/*
 * Scores when a ball first enters the trigger, then only re-aims it each frame it stays.
 */
using UnityEngine;

public class MiniGame_BarCol : MonoBehaviour {

	public MiniGameManager		_MiniGameManager;

	void OnTriggerEnter(Collider other){
		if(other.tag == "MiniGameBall"){
			_MiniGameManager.Change_BallPos (1);
		}
	}

	void OnTriggerStay(Collider other){
		if(other.tag == "MiniGameBall"){
			_MiniGameManager.Change_BallPos (0);
		}
	}
}
