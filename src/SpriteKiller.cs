/*
 * On start, disables the object's PackedSprite if it has one, then removes itself.
 */
using UnityEngine;

public class SpriteKiller : MonoBehaviour
	{
		public void Start()
		{
			PackedSprite p = GetComponent<PackedSprite>();
			if (p != null)
			{
				p.enabled = false;
			}
			GameObject.Destroy(this);
		}
	}
