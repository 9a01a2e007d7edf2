// Small working replacement of the EasyTouch asset: the host reports a simple tap on the object it
// picked (the screen and its picking are the device's and the renderer's part), and the receiver
// object gets On_SimpleTap with that Gesture.
using UnityEngine;

public static class EasyTouch
{
	static GameObject receiver;

	public static void SetOtherReceiverObject(GameObject receiverObject) => receiver = receiverObject;

	public static void SimpleTap(GameObject picked)
	{
		if (receiver) receiver.transform.SendMessage("On_SimpleTap", new Gesture { pickObject = picked });
	}
}

public class Gesture
{
	public GameObject pickObject;
}
