/*
 * Adds a wall point each time a MiniGameWall-tagged collider enters this trigger.
 */
using UnityEngine;

public class MiniGame_CubeCol : MonoBehaviour {

	public MiniGameManager		_MiniGameManager;

	void OnTriggerEnter(Collider other){
		if(other.tag == "MiniGameWall"){
			_MiniGameManager.GetPoint_Wall ();
		}
	}

	
}
