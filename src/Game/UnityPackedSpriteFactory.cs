/*
 * Instantiates a sprite prefab named after the sprite type, places it at the parent's position and
 * rotation, and returns its PackedSprite component.
 */
using UnityEngine;
using Testable;

namespace Game
{
	public class UnityPackedSpriteFactory : IPackedSpriteFactory
	{
		public IPackedSprite create(IGameObject parent, SpriteType spriteType)
		{
			GameObject sprite = create(spriteType);
			sprite.transform.position = parent.Transform.Position;
			sprite.transform.rotation = parent.Transform.Rotation;
			sprite.name = spriteType.ToString();
			// Only a Unity-backed parent can be attached to; any other parent supplies just the
			// starting pose.
			global::UnityGameObject unityParent = parent as global::UnityGameObject;
			if(unityParent != null)
			{
				sprite.transform.parent = unityParent.obj.transform;
			}
			return sprite.GetComponent<global::PackedSprite>();
		}

		private GameObject create(SpriteType type)
		{
			return (GameObject)GameObject.Instantiate(Resources.Load(string.Format("sprites/{0}", type)));
		}
	}
}
