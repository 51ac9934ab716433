/*
 * Lets testable code act on a Unity GameObject through IGameObject and ITransform in one object,
 * so Transform returns the wrapper itself. Each TestableComponent registers through addComponent
 * into the bridge's list. The bridge drives that list every frame, and getComponent searches it.
 */
using UnityEngine;
using Testable;

/// <summary>
/// IGameObject, and its transform, over a Unity GameObject. Its TestableComponents are kept on the
/// object's UnityGameObjectBridge, added here unless the object already has one.
/// </summary>
public class UnityGameObject : IGameObject, ITransform
{
	private UnityGameObjectBridge bridge;

	public UnityGameObject(GameObject obj)
	{
		this.obj = obj;
		bridge = obj.GetComponent<UnityGameObjectBridge>();
		if (bridge == null)
		{
			bridge = obj.AddComponent<UnityGameObjectBridge>();
			// Set only for a new bridge, so a later wrapper of the same object shares its
			// component list but leaves wrapping pointing at the first wrapper.
			bridge.wrapping = this;
		}
	}

	public GameObject obj { get; private set; }

	public ITransform Transform { get { return this; } }
	public string name { set { obj.name = value; } }
	public int layer { set { obj.layer = value; } }
	public bool active { set { obj.active = value; } }
	/// <summary>
	/// Unity's overloaded equality makes a destroyed GameObject compare equal to null.
	/// GameObject.Destroy takes effect at the end of the frame, so this stays false until then.
	/// </summary>
	public bool destroyed { get { return obj == null; } }

	public void Destroy()
	{
		GameObject.Destroy(obj);
	}

	public void setActiveRecursively(bool active)
	{
		obj.SetActiveRecursively(active);
	}

	public void addComponent(TestableComponent component)
	{
		bridge.components.Add(component);
	}

	/// <summary>
	/// The first TestableComponent of type T.
	/// </summary>
	public T getComponent<T>()
	{
		foreach (TestableComponent component in bridge.components)
		{
			if (component is T)
			{
				// The cast goes through object because C# will not cast a class type straight to
				// an unconstrained type parameter.
				return (T)(object)component;
			}
		}
		// Null for a reference T when no component matches.
		return default(T);
	}

	public Vector3 Position
	{
		get { return obj.transform.position; }
		set { obj.transform.position = value; }
	}

	public Vector3 Forward { get { return obj.transform.forward; } }
	public Vector3 Up { get { return obj.transform.up; } }

	public Quaternion Rotation
	{
		get { return obj.transform.rotation; }
		set { obj.transform.rotation = value; }
	}

	public Vector3 TransformDirection(Vector3 direction)
	{
		// Applies the rotation only, as Unity's TransformDirection does, so scale is ignored and
		// the direction keeps its length.
		return obj.transform.rotation * direction;
	}

	public void Translate(Vector3 translation)
	{
		obj.transform.Translate(translation);
	}

	public void LookAt(Vector3 target)
	{
		obj.transform.LookAt(target);
	}
}
