/*
 * Implements an on-screen touch joystick that turns a finger or mouse drag into a normalised
 * direction, sent through the event manager. Start places the pad near a corner of the camera view
 * and records its screen position and radius; it hides the pad entirely when an enabled PC
 * controller is found. Each Update first refreshes the latch state from touches or the mouse. It
 * then either reports the drag direction and moves the nipple sprite after the finger, or, once on
 * release, reports a zero vector and recentres the nipple.
 */
using UnityEngine;

public class Joystick : MonoBehaviour {

    public Camera renderCam;
    public GameObject nipple;
	public float margin = 0.11f;
    Vector2 latchedFingerPoint = Vector2.zero;

    bool latched = false;
    int latchedId = 0;

    Vector2 originInPixelCoordinates = new Vector2(0, 0);
    Vector2 touchRegionLimitInPixelSpace = new Vector2();
    float radius = 0;
    float radiusSquared = 0;

	private bool moving = false;

    public void Start()
    {
        float[] frust = UnityUtil.getFrustumBoundaries(renderCam);
        PackedSprite sprit = GetComponent<PackedSprite>();
        PCController pc = UnityUtil.findInstanceOfType<PCController>();

        if (pc != null && pc.enabled)
        {
            gameObject.active = false;
            nipple.GetComponent<PackedSprite>().Hide(true);
            sprit.Hide(true);
            return;
        }

        Vector3 pos = transform.position;
        // Offsets from the frustum edges by margin times the visible width or height, plus half
        // the sprite, so the sprite's edge rather than its centre sits at the margin; the x term
        // is also divided by the camera aspect.
        pos.x = frust[0] + sprit.width / 2 + (frust[1] - frust[0]) * margin / renderCam.aspect;
		pos.z = frust[4] + sprit.height / 2 + (frust[5] - frust[4]) * margin;
		transform.position = pos;

        originInPixelCoordinates = renderCam.WorldToScreenPoint(transform.position);
        // Touches count only in the left half of the screen and the lower three quarters, measured
        // in pixels from the bottom-left corner.
        this.touchRegionLimitInPixelSpace.x = renderCam.pixelWidth * 0.5f;
        this.touchRegionLimitInPixelSpace.y = renderCam.pixelHeight * 0.75f;

        this.radius = sprit.width / 2;
        this.radiusSquared = this.radius * this.radius;
    }
	
    public void Update()
    {        
        processFingers();

        if (this.latched)
        {
            // Only the direction is sent: the vector from the pad's screen centre to the finger is
            // normalised, so drag distance does not change the magnitude.
            Vector3 dragVect = latchedFingerPoint - originInPixelCoordinates;
            dragVect.Normalize();
            Game.EventManager.FireOnJoystickMoved(dragVect);
			moving = true;

            Ray ray = renderCam.ScreenPointToRay(latchedFingerPoint);

            Vector3 moveToVector = nipple.transform.position;
            moveToVector.x = ray.origin.x;
            moveToVector.z = ray.origin.z;

            // Clamps the nipple to the pad's circle; comparing squared lengths avoids a square
            // root.
            if ((moveToVector - transform.position).sqrMagnitude > radiusSquared)
            {
                moveToVector = transform.position + 
                    (moveToVector - transform.position).normalized * radius;
            }

			// move the nipple above the joystick to sit on top of it
			moveToVector.y = transform.position.y + 1;
			nipple.transform.position = moveToVector;
        }
		else if (moving)
		{
            // The moving flag makes the zero vector go out once on release rather than on every
            // idle frame.
            Game.EventManager.FireOnJoystickMoved(Vector2.zero);
			moving = false;

			// make the moved joystick appear at the centre
			Vector3 v = nipple.transform.position;
			v.x = transform.position.x;
			v.z = transform.position.z;
			nipple.transform.position = v;
		}
    }

    public void setEnabled(bool enabled)
    {
        this.enabled = enabled;
        GetComponent<PackedSprite>().Hide(!enabled);
        nipple.GetComponent<PackedSprite>().Hide(!enabled);

        if (!enabled)
        {
            // Sends a zero direction so listeners stop moving when the pad is switched off
            // mid-drag.
            Game.EventManager.FireOnJoystickMoved(Vector2.zero);
        }
    }
    
    private void processFingers()
    {
        if (Input.multiTouchEnabled && Input.touchCount == 0)
        {
            latched = false;
        }

        // A latched finger keeps control only while it stays inside the region; lifting it or
        // dragging it out releases the pad.
        if (latched)
        {
            bool stillValid = false;

            // see if the finger that latched it is still in the region
            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (Input.GetTouch(i).fingerId == latchedId)
                {
                    Vector3 touchPosition = Input.GetTouch(i).position;

                    if (validatePosition(touchPosition))
                    {
                        stillValid = true;
                        latchedFingerPoint = touchPosition;
                    }
                    break;
                }                
            }

            if (!stillValid)
            {
                latched = false;
            }
        }
        else
        {
            // see if any new fingers are in the region
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.GetTouch(i);

                // Only a touch that begins inside the region can latch, so a finger sliding in
                // from elsewhere is ignored; if several begin in one frame, the last one checked
                // wins.
                if (validatePosition(touch.position) && touch.phase == TouchPhase.Began)
                {
                    latched = true;
                    latchedId = touch.fingerId;
                    latchedFingerPoint = touch.position;
                }
            }
        }

        // Without multi-touch, the mouse decides alone and overrides the touch result each frame:
        // holding the left button inside the region latches, and anything else releases.
        if (!Input.multiTouchEnabled)
        {
            if (Input.GetMouseButton(0) && validatePosition(Input.mousePosition))
            {
                latched = true;
                latchedFingerPoint = Input.mousePosition;
            }
            else
            {
                latched = false;
            }
        } 
    }

    private bool validatePosition(Vector2 pos)
    {
        // Only upper limits are tested, since pixel coordinates start at zero at the left and
        // bottom.
        return pos.x < this.touchRegionLimitInPixelSpace.x &&
            pos.y < this.touchRegionLimitInPixelSpace.y;
    }
}
