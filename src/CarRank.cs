/*
 * Keeps the player's race position in a static counter. Trigger scripts set isAdd or isRemove, and
 * Update applies each once, reversed while WrongDerection.wrongWay is set.
 */
using UnityEngine;

public class CarRank : MonoBehaviour {
	
	public static bool[] frontColliderObjects;
	public static bool[] backColliderObjects;
	public static bool isAdd;
	public static bool isRemove;
	public static int carRank;
	public static GameObject rotateLooker;
	public GameObject initRotateLooker;

	void Start () {
		frontColliderObjects = new bool[4];
		backColliderObjects = new bool[4];
		carRank = 3;
		rotateLooker = initRotateLooker;
	}
	
	void Update () {
		if(isAdd == true){
			carRank = carRank + (WrongDerection.wrongWay ? -1 : 1);
			isAdd = false;
		}

		if(isRemove == true){
			carRank = carRank + (WrongDerection.wrongWay ? 1 : -1);
			isRemove = false;
		}

		// The rank stays within 1 to 5.
		carRank = Mathf.Clamp(carRank, 1, 5);
	}
}
