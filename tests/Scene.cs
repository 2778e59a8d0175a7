using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's and the game's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
	// A component with its inspector values set before Awake, as Unity loads a prefab.
	public static T Load<T>(Action<T> inspector) where T : Component, new()
	{
		GameObject prefab = new GameObject();
		inspector(prefab.AddComponent<T>());
		return ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<T>();
	}

	// A frame as the host runs it: Update reaches enabled behaviours only.
	public static void Frame(Behaviour behaviour)
	{
		if (behaviour.enabled)
		{
			behaviour.gameObject.SendMessage("Update");
		}
	}

	// What the code logs as errors while it runs.
	public static string Errors(Action run)
	{
		TextWriter console = Console.Error;
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		try
		{
			run();
		}
		finally
		{
			Console.SetError(console);
		}
		return errors.ToString();
	}
}
