/*
 * Front trigger that eases its rotation toward CarRank.rotateLooker. When a tracked car enters
 * after touching the back trigger, it signals a gained rank and clears both flags.
 */
using UnityEngine;

public class FrontRankLooker : MonoBehaviour {

	public GameObject[] autoCar;

	void Update () {
		transform.rotation = Quaternion.Lerp(transform.rotation, CarRank.rotateLooker.transform.rotation, Time.deltaTime);
	}
	void OnTriggerEnter(Collider enterObject)
	{
		for(var i = 0; i < autoCar.Length; i++){			
			if(autoCar[i] == enterObject.gameObject){
				if(CarRank.backColliderObjects[i] == true){
					CarRank.isAdd = true;
					CarRank.backColliderObjects[i] = false;
					CarRank.frontColliderObjects[i] = false;
				}else{
					CarRank.frontColliderObjects[i] = true;
				}
				break;
			}
		}
	}
}
