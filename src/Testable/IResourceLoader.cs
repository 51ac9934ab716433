using System.Xml.Linq;
using UnityEngine;

namespace Testable {
	/// <summary>
	/// Loads assets by resource path, without extension.
	/// </summary>
	public interface IResourceLoader {
		IGameObject instantiate(string path);
		AudioClip loadClip(string path);
		Material loadMaterial(string path);
		XDocument loadDoc(string path);
	}
}
