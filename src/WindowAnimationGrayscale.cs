/*
 * Post-effect window animation that grays out what lies beneath a window, like the blur animation:
 * two cloned grayscale objects sit under the window manager's transform, the first fades in half a
 * depth step below the opening window, the second fades out below the previous post-effect window,
 * and hiding reverses both. Unlike the blur animation it uses the tweener it is given and does not
 * override IsSupported.
 */
using ME;

public class WindowAnimationGrayscale : WindowAnimation {

	public UnityEngine.GameObject sourceFirst;
	public UnityEngine.GameObject sourceSecond;

	private GrayscaleEffect grayscaleComponentFirst;
	private GrayscaleEffect grayscaleComponentSecond;

	public float strength = 1f;

	public override bool IsPostEffect() {
		return true;
	}
	
	/// <summary>
	/// Clones both sources at zero scale under componentsStorage and keeps their GrayscaleEffect
	/// components for later tweens.
	/// </summary>
	public override void OnInit(UnityEngine.Transform componentsStorage) {
		{
			var comp = UnityEngine.Object.Instantiate(this.sourceFirst) as UnityEngine.GameObject;
			comp.transform.parent = componentsStorage;
			comp.transform.localPosition = UnityEngine.Vector3.zero;
			comp.transform.localRotation = UnityEngine.Quaternion.identity;
			comp.transform.localScale = UnityEngine.Vector3.zero;
			this.grayscaleComponentFirst = comp.GetComponent<GrayscaleEffect>();
		}
		{
			var comp = UnityEngine.Object.Instantiate(this.sourceSecond) as UnityEngine.GameObject;
			comp.transform.parent = componentsStorage;
			comp.transform.localPosition = UnityEngine.Vector3.zero;
			comp.transform.localRotation = UnityEngine.Quaternion.identity;
			comp.transform.localScale = UnityEngine.Vector3.zero;
			this.grayscaleComponentSecond = comp.GetComponent<GrayscaleEffect>();
		}
	}

	/// <summary>
	/// Cancels any running fade on both effect components before a new show or hide starts.
	/// </summary>
	public override void OnStart(Window window, Tweener tweener) {
		tweener.removeTweens(this.grayscaleComponentFirst);
		tweener.removeTweens(this.grayscaleComponentSecond);
	}

	public override void OnEnd(Window window, Tweener tweener) {
		
	}

	public override void OnReset(Window window, Tweener tweener, bool forward) {
		this.Reset(window, tweener, forward);
	}
	
	public override void OnShow(Window window, float time, Tweener tweener) {
		this.SetGrayscale(window, time, tweener);
	}

	public override void OnHide(Window window, float time, Tweener tweener) {
		this.UnsetGrayscale(window, time, tweener);
	}

	/// <summary>
	/// Places the effect camera at depth and tweens strength from from to to, times the strength
	/// field, e.g. value 0.25 with strength 1 gives 0.25. Earlier tweens tagged with comp are
	/// removed first so two fades never run on it at once; a fade to 0 disables the component when
	/// it completes or is cancelled.
	/// </summary>
	private void SetEffect(GrayscaleEffect comp, float depth, float time, ME.Tweener tweener, float from, float to) {
		comp.camera.depth = depth;
		comp.enabled = true;
		tweener.removeTweens(comp);
		tweener.addTween(comp, time, from, to)
			.onUpdate(
				(eff, value) => {
					comp.enabled = true;
					comp.strength = UnityEngine.Mathf.Lerp(0f, this.strength, value);
				}
			)
			.onComplete(
				eff => {
					if (to <= 0f) comp.enabled = false;
				}
			)
			.onCancel(
				eff => {
					if (to <= 0f) comp.enabled = false;
				}
			)
			.tag(comp);
	}

	public void Reset(Window window, Tweener tweener, bool forward) {
		
	}

	public void SetGrayscale(Window window, float time, Tweener tweener) {
		// Half a depth step below the window, e.g. 20.75 for a window at 21.0 with step 0.5,
		// places the effect between it and the window beneath.
		this.SetEffect(this.grayscaleComponentFirst, window.camera.depth - Windows.GetDepthStep() / 2f, time, tweener, 0f, 1f);
		var idx = Windows.GetCountCreatedWithPostEffect();
		if (idx > 0) {
			// Searches the other post-effect windows for the one at idx - 1; without one, the
			// second effect is switched off at once.
			var windowBelow = Windows.GetWindowWithPostEffect(idx - 1, window);
			if (windowBelow != null) {
				this.SetEffect(this.grayscaleComponentSecond, windowBelow.camera.depth - Windows.GetDepthStep() / 2f, time, tweener, 1f, 0f);
			} else {
				this.grayscaleComponentSecond.strength = 0f;
				this.grayscaleComponentSecond.enabled = false;
			}
		} else {
			this.grayscaleComponentSecond.strength = 0f;
			this.grayscaleComponentSecond.enabled = false;
		}
	}

	public void UnsetGrayscale(Window window, float time, Tweener tweener) {
		// Reverse of SetGrayscale: this window's effect fades out while the one beneath the lower
		// window fades back in.
		this.SetEffect(this.grayscaleComponentFirst, window.camera.depth - Windows.GetDepthStep() / 2f, time, tweener, 1f, 0f);
		var idx = Windows.GetCountCreatedWithPostEffect();
		if (idx > 0) {
			var windowBelow = Windows.GetWindowWithPostEffect(idx - 1, window);
			if (windowBelow != null) {
				this.SetEffect(this.grayscaleComponentSecond, windowBelow.camera.depth - Windows.GetDepthStep() / 2f, time, tweener, 0f, 1f);
			} else {
				this.grayscaleComponentSecond.strength = 0f;
				this.grayscaleComponentSecond.enabled = false;
			}
		} else {
			this.grayscaleComponentSecond.strength = 0f;
			this.grayscaleComponentSecond.enabled = false;
		}
	}

}
