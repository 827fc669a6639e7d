using UnityEngine;

public class BackRankLooker : MonoBehaviour {

	public GameObject[] autoCar;

	void OnTriggerEnter(Collider enterObject)
	{
		for(var i = 0; i < autoCar.Length; i++){
			// A car marked at the front and now at the back has been passed, so the rank number
			// falls and both marks clear. Otherwise only the back mark is set.
			if(autoCar[i] == enterObject.gameObject){
				if(CarRank.frontColliderObjects[i] == true){
					CarRank.isRemove = true;
					CarRank.frontColliderObjects[i] = false;
					CarRank.backColliderObjects[i] = false;
				}else{
					CarRank.backColliderObjects[i] = true;
				}
				break;
			}
		}
	}
}
