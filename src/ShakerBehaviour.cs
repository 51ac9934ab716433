/*
 * Sways the object sideways while enabled by writing a sine offset into its XZFollow. startShaking
 * and stopShaking only toggle Update.
 */
using UnityEngine;

public class ShakerBehaviour : MonoBehaviour
	{
		public float amplitude;
		private XZFollow follower;

		public float frequency = 1f;

		public void Start()
		{
			follower = GetComponent<XZFollow>();
		}

		public void startShaking()
		{
			enabled = true;
		}

		public void stopShaking()
		{
			enabled = false;
		}

		public void Update()
		{
			Vector3 newlocalpos = Vector3.zero;
			// With frequency 1, x swings between plus and minus amplitude over a 2-second period.
			newlocalpos.x = Mathf.Sin(Time.time * Mathf.PI * frequency) * amplitude;
			follower.offset = newlocalpos;
		}
}
