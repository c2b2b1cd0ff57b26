/*
 * Orbits the camera around a target transform, placing it on a sphere set by yaw x, pitch y and a
 * radius distance. On desktop, mouse drags, arrow keys, the a and z keys and the scroll wheel
 * change the angles and the distance, and c resets the view. On mobile, a one-finger drag rotates
 * and a two-finger pinch zooms. LateUpdate rebuilds the transform only when a value changed since
 * the previous frame, which the prev fields track. The optional Animate coroutine drifts the view
 * until the shared animating flag is cleared by a mouse button or a touch.
 */
using System;
using System.Collections;

[Serializable]
public class CameraControl : UnityEngine.MonoBehaviour
{
public float distance;
public UnityEngine.Transform target;
private UnityEngine.Vector3 position;
private float prevd;
private float prevdistance;
private float prevx;
private float prevy;
private UnityEngine.Quaternion rotation;
private float x;
private float y;
[NonSerialized]
public static bool animating = false;

public virtual void Start()
{
	UnityEngine.Vector3 eulerAngles = this.transform.eulerAngles;
	this.x = eulerAngles.y;
	this.y = eulerAngles.x;
	// The starting distance grows with the selection level. For example, level 2 gives 30 + 2 *
	// 7.5 = 45.
	this.distance = 30 + GUISettingss.selectionLevel * 7.5f;
	this.prevd = this.distance;
	if (GUISettingss.animate) {
		animating = true;
		this.StartCoroutine(this.Animate());
	}
}

public virtual void LateUpdate()
{
	if (!PlayIntroSound.mobile) {
		if (UnityEngine.Input.GetMouseButton(0) || UnityEngine.Input.GetMouseButton(1)) {
			animating = false;
		}
		if (UnityEngine.Input.GetMouseButton(1) || UnityEngine.Input.GetKey("space")) {
			this.x -= UnityEngine.Input.GetAxis("Mouse X") * 1;
			this.y += UnityEngine.Input.GetAxis("Mouse Y") * 1;
		}
		if (UnityEngine.Input.GetKey("up")) this.y += 1;
		if (UnityEngine.Input.GetKey("down")) this.y -= 1;
		if (UnityEngine.Input.GetKey("left")) this.x += 1;
		if (UnityEngine.Input.GetKey("right")) this.x -= 1;
		// Desktop pitch stays between 30 and 90 degrees, while touch pitch uses 45 to 90.
		this.y = CameraControl.ClampAngle(this.y, 30, 90);
		if (UnityEngine.Input.GetKey("a")) this.distance += 1;
		// While cmd is held, z is ignored, so cmd+z does not also zoom the camera in.
		if (UnityEngine.Input.GetKey("left cmd") || UnityEngine.Input.GetKey("right cmd")) {
			if (UnityEngine.Input.GetKey("z")) {
			}
		}
		else if (UnityEngine.Input.GetKey("z")) this.distance -= 1;
		if (UnityEngine.Input.GetKey("c")) {
			this.x = 0;
			this.y = 90f;
			this.distance = 30 + GUISettingss.selectionLevel * 7.5f;
		}
		// The scroll step is scaled by the current distance, so zoom is proportional. For example,
		// scroll 1, deltaTime 0.02 and distance 40 give 40 - 0.8 = 39.2.
		this.distance = this.distance +  (- (UnityEngine.Input.GetAxis("Mouse ScrollWheel") * UnityEngine.Time.deltaTime) * UnityEngine.Mathf.Abs(this.distance));
		// The 20 to 60 limits are applied only here, on frames where something changed.
		if (this.distance != this.prevd || this.x != this.prevx || this.y != this.prevy) {
			if (this.distance > 60) this.distance = 60;
			if (this.distance < 20) this.distance = 20;
			this.rotation = UnityEngine.Quaternion.Euler(this.y, this.x, 0);
			// Rotating the backward vector and offsetting it from the target places the camera
			// distance units behind the target, facing it.
			this.position = (this.rotation * new UnityEngine.Vector3(0,0,-this.distance) + this.target.position);
			this.transform.rotation = this.rotation;
			this.transform.position = this.position;
		}
	}
	else {
		if (UnityEngine.Input.touchCount == 0) {
			// Clearing this value means the next pinch starts fresh instead of jumping from an old
			// finger spacing.
			this.prevdistance = 0;
		}
		else {
			animating = false;
		}
		if (UnityEngine.Input.touchCount == 1) if (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved) {
			UnityEngine.Vector2 deltaPosition = UnityEngine.Input.GetTouch(0).deltaPosition;
			float sensitivity = 0.2f;
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) sensitivity = 1f;
			this.x += deltaPosition.x * sensitivity;
			this.y -= deltaPosition.y * sensitivity;
			this.y = CameraControl.ClampAngle(this.y, 45, 90);
		}
		if (UnityEngine.Input.touchCount == 2) if (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved || UnityEngine.Input.GetTouch(1).phase == UnityEngine.TouchPhase.Moved) {
			UnityEngine.Vector2 position = UnityEngine.Input.GetTouch(0).position;
			UnityEngine.Vector2 otherPosition = UnityEngine.Input.GetTouch(1).position;
			float magnitude = (position - otherPosition).magnitude;

			// The first frame of a pinch only records the spacing. After that, spreading the
			// fingers from 200 to 300 px gives distance -= 100 * 0.02 = 2.
			if (this.prevdistance != 0) {
				float delta = magnitude - this.prevdistance;
				this.distance -= delta * 0.02f;
			}
			this.prevdistance = magnitude;
		}
		if (this.distance != this.prevd || this.x != this.prevx || this.y != this.prevy) {
			if (this.distance > 45) this.distance = 45;
			if (this.distance < 15) this.distance = 15;
			this.rotation = UnityEngine.Quaternion.Euler(this.y, this.x, 0);
			this.position = (this.rotation * new UnityEngine.Vector3(0,0,-this.distance) + this.target.position);
			this.transform.rotation = this.rotation;
			this.transform.position = this.position;
		}
	}
	this.prevx = this.x;
	this.prevy = this.y;
	this.prevd = this.distance;
}

public static float ClampAngle(float angle, float min, float max)
{
	// A value past ±360 is wrapped by one turn and then clamped. For example, 400 becomes 40.
	if (angle < -360) angle += 360;
	if (angle > 360) angle -= 360;
	return UnityEngine.Mathf.Clamp(angle, min, max);
}

public virtual System.Collections.IEnumerator Animate()
{
	// Pitch falls by 2 degrees per second toward 45, and yaw turns by 20 degrees per second.
	// LateUpdate sees these changes and moves the camera each frame.
	while (animating) {
		this.y -= UnityEngine.Time.deltaTime *2;
		this.y = CameraControl.ClampAngle(this.y, 45, 90);
		this.x -= UnityEngine.Time.deltaTime * 20;
		yield return null;
	}
}

public virtual void Main()
{
}
}
