using System;
using System.Collections.Generic;
using UnityEngine;
using Testable;

public class UnityUtil : IUtil
{
	public RuntimePlatform Platform { get { return Application.platform; } }
	public DateTime currentTime { get { return DateTime.Now; } }
	public string persistentDataPath { get { return Application.persistentDataPath; } }

	public T[] getAnyComponentsOfType<T>()
	{
		List<T> found = new List<T>();
		foreach (UnityEngine.Object behaviour in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			if (behaviour is T)
			{
				found.Add((T)(object)behaviour);
			}
		}
		return found.ToArray();
	}

	/// <summary>
	/// Formats only when given arguments, so a message holding braces is logged as it is.
	/// </summary>
	public static void DebugLog(string format, params object[] args)
	{
		Debug.Log(args.Length == 0 ? format : string.Format(format, args));
	}

	public static T findInstanceOfType<T>() where T : MonoBehaviour
	{
		return Game.MyMath.findBehaviour<T>();
	}

	/// <summary>
	/// The scene's instance of T, else one made from the prefab named after T under "prefab/".
	/// </summary>
	public static T loadResourceInstanceOfType<T>() where T : MonoBehaviour
	{
		T instance = findInstanceOfType<T>();
		if (instance == null)
		{
			instance = ((GameObject)GameObject.Instantiate(Resources.Load("prefab/" + typeof(T).Name))).GetComponent<T>();
		}
		return instance;
	}

	/// <summary>
	/// The world-space bounds of the camera's orthographic view rectangle, as min and max x, y,
	/// then z.
	/// </summary>
	public static float[] getFrustumBoundaries(Camera camera)
	{
		Transform view = camera.transform;
		Vector3 halfWidth = view.right * camera.orthographicSize * camera.aspect;
		Vector3 halfHeight = view.up * camera.orthographicSize;
		Bounds bounds = new Bounds(view.position + halfWidth + halfHeight, Vector3.zero);
		bounds.Encapsulate(view.position - halfWidth - halfHeight);
		bounds.Encapsulate(view.position + halfWidth - halfHeight);
		bounds.Encapsulate(view.position - halfWidth + halfHeight);
		return new float[] { bounds.min.x, bounds.max.x, bounds.min.y, bounds.max.y, bounds.min.z, bounds.max.z };
	}

	public static bool pcPlatform()
	{
		return Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer;
	}
}
