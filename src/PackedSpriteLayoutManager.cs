/*
 * Pins this object to the bottom-left or bottom-right corner of an orthographic camera's view,
 * using world x and z as the screen axes. Margins are fractions of the view's width and height. In
 * play mode it lays out once in Start and then removes itself; in edit mode it stays and reruns on
 * each Start.
 */
using UnityEngine;

[ExecuteInEditMode]
class PackedSpriteLayoutManager : MonoBehaviour
{
	private PackedSprite sprite;
	public enum xAlign
	{
		LEFT,
		RIGHT
	}
	public xAlign alignment = xAlign.LEFT;
	public Camera renderCamera;
	public float normalisedXMargin = 0.0f;
	public float normalisedYMargin = 0.0f;

	public void Start()
	{
		sprite = GetComponentInChildren<PackedSprite>();

		layout();

		// Outside play mode the component is kept so the layout keeps applying in the editor.
		if(Application.isPlaying)
		{
			Destroy(this);
		}
	}

	private void layout()
	{
		if(alignment == xAlign.RIGHT)
		{
			float xRight = renderCamera.transform.position.x + renderCamera.orthographicSize * renderCamera.aspect;
			float yBottom = renderCamera.transform.position.z - renderCamera.orthographicSize;

			Vector3 newPos = sprite.transform.position;
			newPos.x = xRight - sprite.width/2.0f;
			newPos.z = yBottom + sprite.height/2.0f;

			// Margins scale by the view size: with orthographicSize 5 and aspect 1.5 the view is
			// 15 by 10, so margins of 0.1 shift by 1.5 in x and 1 in z.
			newPos.z += renderCamera.orthographicSize * 2.0f * normalisedYMargin; 
			newPos.x -= renderCamera.orthographicSize * 2.0f * renderCamera.aspect * normalisedXMargin;

			transform.position = newPos;
		}
		else 
		{
			float xLeft = renderCamera.transform.position.x - renderCamera.orthographicSize * renderCamera.aspect;
			float yBottom = renderCamera.transform.position.z - renderCamera.orthographicSize;

			Vector3 newPos = sprite.transform.position;
			newPos.x = xLeft + sprite.width/2.0f;
			newPos.z = yBottom + sprite.height/2.0f;

			newPos.z += renderCamera.orthographicSize * 2.0f * normalisedYMargin;

			newPos.x += renderCamera.orthographicSize * 2.0f * renderCamera.aspect * normalisedXMargin;

			transform.position = newPos;
		}
	}
}
