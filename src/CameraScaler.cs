/*
 * Shrinks this object at start so that its rendered width plus padding fits between the camera's
 * left and right frustum planes. Start measures that width, and getBounds recursively grows one
 * box over every renderer in the hierarchy. The scale is only ever reduced, never enlarged.
 */
using UnityEngine;

[AddComponentMenu("Fenmerex/Util/CameraScaler")]
public class CameraScaler : MonoBehaviour {
	public Camera cam;
	public float padding;
	
	public void Start() {
		Plane[] frustum = GeometryUtility.CalculateFrustumPlanes(cam);
		
		// Planes 0 and 1 are the left and right planes, and -normal*distance is each plane's point
		// nearest the origin, so the x gap between those points is the visible width.
		float buttonWorldWidth = Mathf.Abs((-frustum[0].normal*frustum[0].distance).x - (-frustum[1].normal*frustum[1].distance).x);
		
		Bounds bounds = new Bounds(transform.position, Vector3.zero);
		
		//first compute the objects bounds, including children
		getBounds(gameObject, ref bounds);
		
		if (bounds.size.x+padding > buttonWorldWidth) {
			//correct the scale
			float correction = buttonWorldWidth/(bounds.size.x+padding);
			
			gameObject.transform.localScale = new Vector3(correction, correction, correction);
		}
	}
	
	private static void getBounds(GameObject obj, ref Bounds bounds) {
		if (obj.renderer != null) {
			bounds.Encapsulate(obj.renderer.bounds.min);
			bounds.Encapsulate(obj.renderer.bounds.max);
		}
		
		if (obj.transform.childCount > 0) {
			for (int t = 0; t < obj.transform.childCount; t++) {
				getBounds(obj.transform.GetChild(t).gameObject, ref bounds);
			}
		}
	}
}
