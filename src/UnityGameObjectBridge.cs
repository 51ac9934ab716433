using System.Collections.Generic;
using UnityEngine;
using Testable;

/// <summary>
/// Drives the TestableComponents of its GameObject, in the order they were added: Update for the
/// enabled ones, OnDestroy for all.
/// </summary>
public class UnityGameObjectBridge : MonoBehaviour
{
	public IGameObject wrapping;
	internal List<TestableComponent> components = new List<TestableComponent>();

	public void Update()
	{
		// By index, so a component added during the loop is first updated next frame.
		for (int i = 0, count = components.Count; i < count; i++)
		{
			if (components[i].enabled)
			{
				components[i].Update();
			}
		}
	}

	public void OnDestroy()
	{
		foreach (TestableComponent component in components.ToArray())
		{
			component.OnDestroy();
		}
	}
}
