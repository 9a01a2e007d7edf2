/*
 * Resets the local rotation at start, then spins the object each frame by the given degrees per
 * second, scaled by the frame time.
 */
using UnityEngine;

[System.Serializable]
public class ObjectSpin : MonoBehaviour {
	public float DegreesX;
	public float DegreesY;
	public float DegreesZ;
	public virtual void Start (){
		transform.localRotation = Quaternion.identity;
	}

	public virtual void Update (){
		transform.Rotate(DegreesX * Time.deltaTime,DegreesY * Time.deltaTime,DegreesZ * Time.deltaTime);
	}
}
