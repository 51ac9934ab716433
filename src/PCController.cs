/*
 * Maps keyboard and mouse to the same EventManager events the on-screen controls use; off PC it
 * disables itself in Start. Each Update sends movement from the axes, then fire, cancel and
 * navigation, and then, with a weapon drawn, an aim direction.
 */
using Game;
using Ninject;
using UnityEngine;

internal class PCController : MonoBehaviour
{
	private Soldier soldier;

	private Plane plane;

	public bool enabled;

	public void Start()
	{
		soldier = UnityInjector.get().Get<Player>().soldier;
		// A horizontal plane at the soldier's starting height, onto which the mouse is projected
		// to get an aim point.
		plane = new Plane(new Vector3(0f, 1f, 0f), soldier.Obj.Transform.Position);
		if (!UnityUtil.pcPlatform())
		{
			enabled = false;
			gameObject.active = false;
		}
	}

	public void Update()
	{
		if (!enabled)
		{
			return;
		}
		float vertical = Input.GetAxis("Vertical");
		float horizontal = Input.GetAxis("Horizontal");
		Vector2 movement = new Vector2(horizontal, vertical);
		// Normalize leaves a zero vector at zero, so no key input sends zero movement.
		movement.Normalize();
		EventManager.FireOnJoystickMoved(movement);
		if (Input.GetMouseButton(0))
		{
			EventManager.FireOnControlTapped(ControlInput.FIRE);
		}
		if (Input.GetMouseButton(1))
		{
			if (soldier.canRepair())
			{
				EventManager.FireOnControlStateChanged(ControlInput.CANCEL, true);
			}
		}
		else
		{
			EventManager.FireOnControlStateChanged(ControlInput.CANCEL, false);
		}
		if (Input.GetMouseButtonDown(1))
		{
			EventManager.FireOnControlTapped(ControlInput.CANCEL);
		}
		if (Input.GetKeyUp(KeyCode.RightArrow))
		{
			EventManager.FireOnControlTapped(ControlInput.NAVIGATE_RIGHT);
		}
		if (Input.GetKeyUp(KeyCode.LeftArrow))
		{
			EventManager.FireOnControlTapped(ControlInput.NAVIGATE_LEFT);
		}
		if (!soldier.weaponDrawn())
		{
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		float enter;
		plane.Raycast(ray, out enter);
		Vector3 mousePoint = ray.origin + ray.direction * enter;
		Vector2 aimPoint = new Vector2(mousePoint.x, mousePoint.z);
		Vector2 soldierPoint = new Vector2(soldier.Obj.Transform.Position.x, soldier.Obj.Transform.Position.z);
		Vector2 aimDirection = aimPoint - soldierPoint;
		aimDirection.Normalize();
		// Aim goes through the same joystick event as movement, fired after it in the same frame,
		// as a flat direction from the soldier to the mouse's point on the plane.
		EventManager.FireOnJoystickMoved(aimDirection);
	}
}
