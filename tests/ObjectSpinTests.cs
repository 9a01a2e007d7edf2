using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ObjectSpinTests
{
	[Fact]
	public void SpinTurnsByDegreesEachSecond()
	{
		Engine.Scenes["spin"] = () => new GameObject("Rock").AddComponent<ObjectSpin>().DegreesY = 90;
		Engine.LoadScene("spin");
		Engine.Run(1);
		Assert.Equal(90, GameObject.Find("Rock").transform.eulerAngles.y, 1);
	}
}
