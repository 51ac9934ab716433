/*
 * Picks random spawn points inside the horizontal rectangle covered by the object's BoxCollider.
 */
using UnityEngine;
using Game;

[RequireComponent(typeof (BoxCollider))]
public class Spawner : MonoBehaviour, ISpawner
{
	Vector3 origin, forwardVec, rightVec;
	
	public Spawner()
	{ }

	private void Start()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		forwardVec = transform.forward;
		rightVec = transform.right;
		// origin is the corner at minus both extents. The two scaled vectors span the full depth
		// and width, so two random fractions from 0 to 1 reach any point of the rectangle.
		origin = transform.position - (transform.forward * (box.extents.z))
									- (transform.right * (box.extents.x));
		forwardVec *= (box.extents.z * 2);
		rightVec *= (box.extents.x * 2);
	}

	public int layer
	{
		get 
		{
			return gameObject.layer;
		}
	}

	public Vector3 getSpawnPoint()
	{
		return origin + (forwardVec * Random.Range(0.0f,1.0f)) 
						+ rightVec * Random.Range(0.0f,1.0f);
	}
}
