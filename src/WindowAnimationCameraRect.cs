/*
 * Window animation that drives the window's camera. On show the camera keeps its full viewport
 * while its orthographic size eases from 0.75 to 1; on hide the viewport shrinks toward the
 * central 80 percent of the screen as the tween runs from 1 to 0.
 */
using ME;

public class WindowAnimationCameraRect : WindowAnimation {
	
	private UnityEngine.Rect normalRect = new UnityEngine.Rect(0f, 0f, 1f, 1f);
	private UnityEngine.Rect endToRect = new UnityEngine.Rect(0.1f, 0.1f, 0.8f, 0.8f);

	private float endFromSize = 0.75f;

	public override void OnStart(Window window, Tweener tweener) {
		tweener.removeTweens(window);
	}

	public override void OnEnd(Window window, Tweener tweener) {

	}

	public override void OnShow(Window window, float time, Tweener tweener) {
		tweener.addTween(window, time, 0f, 1f)
			.ease(ME.Ease.OutExpo)
			.onUpdate(
				(_window, value) => {
					if (_window != null) {
						this.SetCameraRect(_window.camera, false, value);
					}
				}
			)
			.tag(window);
	}

	public override void OnHide(Window window, float time, Tweener tweener) {
		tweener.addTween(window, time, 1f, 0f)
			.ease(ME.Ease.OutExpo)
			.onUpdate(
				(_window, value) => {
					// Skips the update once the window object has been destroyed mid-tween.
					if (_window != null) {
						this.SetCameraRect(_window.camera, true, value);
					}
				}
			)
			.tag(window);
	}

	/// <summary>
	/// With useRect, each rect value is lerped from endToRect to normalRect by value: at 0.5 the
	/// rect is (0.05, 0.05, 0.9, 0.9).
	/// </summary>
	private void SetCameraRect(UnityEngine.Camera camera, bool useRect, float value) {
		if (useRect == true) {
			camera.rect = new UnityEngine.Rect(
				UnityEngine.Mathf.Lerp(this.endToRect.x, this.normalRect.x, value),
				UnityEngine.Mathf.Lerp(this.endToRect.y, this.normalRect.y, value),
				UnityEngine.Mathf.Lerp(this.endToRect.width, this.normalRect.width, value),
				UnityEngine.Mathf.Lerp(this.endToRect.height, this.normalRect.height, value)
			);
		} else {
			camera.rect = this.normalRect;
			camera.orthographicSize = UnityEngine.Mathf.Lerp(this.endFromSize, 1f, value);
		}
	}

}
