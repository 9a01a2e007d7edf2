using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example as the start does (its options, then its typed commands), on a
// fresh saved game and phone.
public abstract class GameTest
{
	protected readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		AndroidJavaObject.configuration["navigationHidden"] = 0;
	}

	protected void Start(params string[] options) => Host.Start(options, output);

	protected static void Do(params string[] commands)
	{
		foreach (var command in commands)
			Host.Command(command);
	}

	// From the title into the beach, the story already seen.
	protected void EnterLevel(params string[] options)
	{
		PlayerPrefs.SetInt("STORY", 1);
		Start(options);
		Do("tap Beach");
	}

	protected static GameObject Find(string name) => GameObject.Find(name);
	protected static Vector3 Position(string name) => Find(name).transform.position;
	protected static string Text(string name) => Find(name).GetComponent<TextMesh>().text;
	protected static string Texture(string name) => Find(name).renderer.material.mainTexture.name;
}
