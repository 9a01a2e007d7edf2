// Small working replacement of the EasyTouch asset, which each scene holds: the host reports a
// simple tap on the object it picked (the screen and its picking are the device's and the
// renderer's part), and in the next frame the receiver object gets On_SimpleTap with that Gesture.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	static GameObject receiver;
	static GameObject tapped;

	public static void SetOtherReceiverObject(GameObject receiverObject) => receiver = receiverObject;

	public static void SimpleTap(GameObject picked) => tapped = picked;

	public virtual void Update()
	{
		var picked = tapped;
		tapped = null;
		if (picked && receiver) receiver.transform.SendMessage("On_SimpleTap", new Gesture { pickObject = picked });
	}
}

public class Gesture
{
	public GameObject pickObject;
}
