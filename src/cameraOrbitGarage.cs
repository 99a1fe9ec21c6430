/*
 * Orbits the garage camera around a target by touch and spins a podium with a decaying velocity.
 * Each LateUpdate turns a one-finger drag into yaw x and pitch y, eases them back inside the
 * allowed range with HOTween once the finger lifts, smooths both with SmoothDamp and places the
 * camera distance units from the target. A new touch kills any snap-back tweens and restarts from
 * the camera's current angles. A sharp horizontal flick briefly pushes the garage car's wheels on
 * one side down.
 */
using Holoville.HOTween;
using UnityEngine;
using System.Collections;
using RCGame;

public class cameraOrbitGarage : MonoBehaviour {

	
	public Transform target;
	public float distance = 10.0f;
	
	public float xSpeed = 1f;
	public float ySpeed = 1f;
		
	public float yMinLimit = 10f;
	public float yMaxLimit = 10f;
	
	public float xMinLimit = 10f;
	public float xMaxLimit = 10f;
	
	public float smoothTime = 0.3f;
	
	/// <summary>
	/// Target yaw and pitch in degrees; public because HOTween tweens them by name.
	/// </summary>
	public float x;
	public float y;
	/// <summary>
	/// x and y act as margins at the low screen edges, width and height as margins from
	/// Screen.width and Screen.height; touches inside those margins are ignored.
	/// </summary>
	public Rect touchZoneClamp;
	
	protected float xSmooth;
	protected float ySmooth;
	
	protected float xVelocity;
	protected float yVelocity;
	protected bool started;
	protected Vector3 posSmooth = Vector3.zero;
	protected Vector3 posVelocity = Vector3.zero;
	protected float rotateVelocity;
	
	/// <summary>
	/// Angles at Start; every limit is measured from these.
	/// </summary>
	protected float initX;
	protected float initY;
	
	
	protected Tweener xTweener;
	protected Tweener yTweener;
	
	
	
	public GameObject podiumCircle;
	
	protected float lastVelocity;
	protected bool jumped;
	
	void Start() {
	    Vector3 angles = transform.eulerAngles;
	    x = angles.y;
	    y = angles.x;
		initX = x;
		initY = y;
		
		initCLick();
	}

	protected bool IsWrongZone( Vector2 position )
	{
		return !GameSingleton.NGUIGlobalFilter( position ) ||
			position.x < this.touchZoneClamp.x ||
			position.x > ( Screen.width - this.touchZoneClamp.width ) ||
			position.y < this.touchZoneClamp.y ||
			position.y > ( Screen.height - this.touchZoneClamp.height );
	}

	public virtual void LateUpdate () {
		if (target)
		{
			if (TouchInput.isTouchDown()){
				if (xTweener != null)
				{
					clearXTweener();
				}
				
				if (yTweener != null)
				{
					clearYTweener();
				}
				initCLick();
			}

			if (!started) 
			{
				return;
			}
			

			if (TouchInput.touchCount>0 && TouchInput.touchCount<2){
				
				Vector2 pos = TouchInput.touches[0].position;
				if ( !this.IsWrongZone( pos ) )
				{
					Vector2 finger = TouchInput.touches[0].deltaPosition;

	        		// Scaled by 0.02, so a 100-pixel drag at speed 1 turns 2 degrees.
	        		x += finger.x * xSpeed * 0.02f;
					y -= finger.y * ySpeed * 0.02f;

					rotateVelocity += finger.x * Time.deltaTime;
					
					
					// While dragging, the range is wider than the resting one: with initY 20 and
					// both y limits 10, y may go from 15 to 40, and with initX 30 and both x
					// limits 10, x may go from 10 to 50.
					y = Mathf.Clamp (y, initY - yMinLimit / 2, initY + yMaxLimit * 2);
					x = Mathf.Clamp (x, initX - xMinLimit * 2 , initX + xMaxLimit * 2);
				}
			}
			else{
				
				// After release, a value past the resting range is tweened back to its edge in 0.7
				// seconds, e.g. x 45 goes to 40; the tweener field stays set until OnComplete
				// clears it, so only one snap-back runs per axis.
				if (xTweener == null)
				{
					if (x < initX - xMinLimit){
						xTweener = HOTween.To(this, 0.7f, new TweenParms().Prop("x", initX - xMinLimit).OnComplete(
							clearXTweener
						));
						
					}
					else if (x > initX + xMaxLimit){
						
						xTweener = HOTween.To(this, 0.7f, new TweenParms().Prop("x", initX + xMaxLimit).OnComplete(
							clearXTweener
						));
						
					}
				}
				
				if (yTweener == null)
				{
					
					if (y < initY - yMinLimit){
						yTweener = HOTween.To(this, 0.7f, new TweenParms().Prop("y", initY - yMinLimit).OnComplete(
							clearYTweener
						));
						
					}
					else if (y > initY + yMaxLimit){
						yTweener = HOTween.To(this, 0.7f, new TweenParms().Prop("y", initY + yMaxLimit).OnComplete(
							clearYTweener
						));
					}
				}
			}
			
			
			// lastVelocity holds last frame's value after decay, so vel is just this frame's
			// finger.x × deltaTime; at 60 fps a flick needs about 90 pixels in one frame to pass
			// 1.5.
			float vel = rotateVelocity - lastVelocity;
			if (!jumped && Mathf.Abs(vel) > 1.5f)
			{
				if (vel > 0)
				{
					StartCoroutine(JumpRight(vel));
				}
				else
				{
					StartCoroutine(JumpLeft(vel));
				}
			}
			
			
			// The podium turns against the drag direction and slows by 3% per frame, roughly
			// halving in 23 frames.
			podiumCircle.transform.Rotate(0, -rotateVelocity, 0);
			
			rotateVelocity *= 0.97f;
			
			xSmooth = Mathf.SmoothDamp(xSmooth, x, ref xVelocity, smoothTime);
			ySmooth = Mathf.SmoothDamp(ySmooth, y, ref yVelocity, smoothTime);

	    	Quaternion rotation = Quaternion.Euler (ySmooth, xSmooth, 0);
			
	    	posSmooth = target.position;
	    	transform.rotation = rotation;
	    	// The offset (0, 0, -distance) rotated by the smoothed angles puts the camera distance
	    	// units behind the target along its view direction, so it faces the target.
	    	transform.position = rotation * new Vector3 (0.0f, 0.0f, -distance) + posSmooth;
			lastVelocity = rotateVelocity;
		}
	}
	
	/// <summary>
	/// ContextMenu lets this test jump be triggered from the component's menu in the inspector.
	/// </summary>
	[ContextMenu("jump")]
	public void Jump()
	{
		StartCoroutine(JumpRight(0f));
	}
	
	/// <summary>
	/// Moves the two left wheel centres down by jumpStrength for 0.1 seconds; jumped blocks another
	/// jump until they are restored.
	/// </summary>
	protected IEnumerator JumpLeft(float strength)
	{
		CarControl car = GarageCarController.Instance.CarResources.GetComponent<CarControl>(); 
		car.leftWheels[0].center = Vector3.down * car.jumpStrength;
		car.leftWheels[1].center = Vector3.down * car.jumpStrength;
		
		jumped = true;
		yield return new WaitForSeconds(0.1f);
		car.leftWheels[0].center = Vector3.zero;
		car.leftWheels[1].center = Vector3.zero;
		jumped = false;
		yield return true;
	}
	
	/// <summary>
	/// Right-side counterpart, started for positive flicks.
	/// </summary>
	protected IEnumerator JumpRight(float strength)
	{
		CarControl car = GarageCarController.Instance.CarResources.GetComponent<CarControl>(); 
		car.rightWheels[0].center = Vector3.down * car.jumpStrength;
		car.rightWheels[1].center = Vector3.down * car.jumpStrength;
		jumped = true;
		yield return new WaitForSeconds(0.1f);
		car.rightWheels[0].center = Vector3.zero;
		car.rightWheels[1].center = Vector3.zero;
		jumped = false;
		yield return true;
	}
	
	/// <summary>
	/// Used both as the tween's completion callback and on a new touch; clearing the field allows
	/// the next snap-back.
	/// </summary>
	public void clearXTweener()
	{
		if (xTweener != null)
		{
			xTweener.Kill();
		}
		xTweener = null;
	}
	
	public void clearYTweener()
	{
		if (yTweener != null)
		{
			yTweener.Kill();
		}
		yTweener = null;
	}
	
	/// <summary>
	/// Re-reads the angles from the camera and matches the smoothed values to them so the view does
	/// not jump, then measures distance from the target, which must be set.
	/// </summary>
	protected virtual void initCLick(){
		Vector3 angles = transform.eulerAngles;
	    x = angles.y;
	    y = angles.x;
	
		xSmooth = x;
		ySmooth = y;
		
		distance = (transform.position - target.position).magnitude;
		started = true;
	}
	
	/// <summary>
	/// Shifts the angle by at most one turn before clamping, e.g. -370 becomes -10.
	/// </summary>
	protected static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
