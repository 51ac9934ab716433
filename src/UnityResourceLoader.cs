using System.Xml.Linq;
using UnityEngine;
using Testable;

/// <summary>
/// Loads from Resources; a missing clip or material comes back null, as Resources.Load gives.
/// </summary>
public class UnityResourceLoader : IResourceLoader
{
	public IGameObject instantiate(string path)
	{
		return new UnityGameObject((GameObject)GameObject.Instantiate(Resources.Load(path)));
	}

	public AudioClip loadClip(string path)
	{
		return Resources.Load(path, typeof(AudioClip)) as AudioClip;
	}

	public Material loadMaterial(string path)
	{
		return Resources.Load(path, typeof(Material)) as Material;
	}

	public XDocument loadDoc(string path)
	{
		return XDocument.Parse(((TextAsset)Resources.Load(path, typeof(TextAsset))).text);
	}
}
