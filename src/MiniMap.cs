/*
 * Keeps the minimap camera above the Player-tagged object at a fixed height, turned to match its
 * heading.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour {

	GameObject car;
	void Start () 
	{
		 car = GameObject.FindGameObjectWithTag ("Player");
		
	}
	void LateUpdate()
	{
		Vector3 newPosition = car.transform.position;
		newPosition.y = transform.position.y;
		transform.position = newPosition;
		transform.rotation = Quaternion.Euler (90f, car.transform.eulerAngles.y, 0f);
	}
	
}
