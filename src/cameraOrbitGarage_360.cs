/*
 * Garage orbit camera with free yaw: x is neither clamped while dragging nor eased back, so the
 * camera can circle the target fully, while pitch keeps the base limits and snap-back. It does not
 * rotate the podium, though rotateVelocity still drives the wheel jump.
 */
using Holoville.HOTween;
using UnityEngine;
using RCGame;

public class cameraOrbitGarage_360 : cameraOrbitGarage {
	void Start() {
	    Vector3 angles = transform.eulerAngles;
	    x = angles.y;
	    y = angles.x;
		initX = x;
		initY = y;
		
		initCLick();
	}

	public override void LateUpdate () 
	{
		if (target)
		{
			if (TouchInput.isTouchDown())
			{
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
			

			if (TouchInput.touchCount > 0 && TouchInput.touchCount < 2)
			{
				Vector2 pos = TouchInput.touches[0].position;
				if ( !this.IsWrongZone( pos ) )
				{
					Vector2 finger = TouchInput.touches[0].deltaPosition;

	        		x += finger.x * xSpeed * 0.02f;
					y -= finger.y * ySpeed * 0.02f;

					rotateVelocity += finger.x * Time.deltaTime;
					// Only pitch is clamped here.
					y = Mathf.Clamp (y, initY - yMinLimit / 2, initY + yMaxLimit * 2);
				}
			}
			else
			{
				if (yTweener == null)
				{
					if (y < initY - yMinLimit)
					{
						yTweener = HOTween.To(this, 0.7f, new TweenParms().Prop("y", initY - yMinLimit).OnComplete(
							clearYTweener
						));
					}
					else if (y > initY + yMaxLimit)
					{
						yTweener = HOTween.To(this, 0.7f, new TweenParms().Prop("y", initY + yMaxLimit).OnComplete(
							clearYTweener
						));
					}
				}
			}
			
			
			float vel = rotateVelocity - lastVelocity;
			if (!jumped && Mathf.Abs(vel) > 1.5)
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
			
			
			// rotateVelocity decays only to feed the jump check; nothing spins here.
			rotateVelocity *= 0.97f;
			
			xSmooth = Mathf.SmoothDamp(xSmooth, x, ref xVelocity, smoothTime);
			ySmooth = Mathf.SmoothDamp(ySmooth, y, ref yVelocity, smoothTime);

	    	Quaternion rotation = Quaternion.Euler (ySmooth, xSmooth, 0);
			posSmooth = target.position;
	    	
	    	transform.rotation = rotation;
	    	transform.position = rotation * new Vector3 (0.0f, 0.0f, -distance) + posSmooth;
			lastVelocity = rotateVelocity;
		}
	}
	
	
	
	/// <summary>
	/// Unlike the base version, it keeps distance as set instead of measuring it from the target.
	/// </summary>
	protected override void initCLick(){
		Vector3 angles = transform.eulerAngles;
	    x = angles.y;
	    y = angles.x;
	
		xSmooth = x;
		ySmooth = y;
		
		started = true;
	}
}
