/*
 * Post-effect window animation that blurs what lies beneath a window. Two cloned blur objects sit
 * under the window manager's transform: the first fades in just below the opening window's camera,
 * the second fades out below the previous post-effect window, and hiding runs both tweens in
 * reverse. Tweens run on the manager's shared tweener, not the one passed in.
 */
using ME;

public class WindowAnimationBlur : WindowAnimation {

	public UnityEngine.GameObject sourceFirst;
	public UnityEngine.GameObject sourceSecond;

	private Blur blurComponentFirst;
	private Blur blurComponentSecond;

	public float strength = 3f;

	public override bool IsSupported() {
		return true;
	}

	public override bool IsPostEffect() {
		return true;
	}
	
	/// <summary>
	/// Clones each source at zero local scale under componentsStorage; each source is expected to
	/// hold a Blur component, as GetComponent yields null otherwise.
	/// </summary>
	public override void OnInit(UnityEngine.Transform componentsStorage) {
		{
			var comp = UnityEngine.Object.Instantiate(this.sourceFirst) as UnityEngine.GameObject;
			comp.transform.parent = componentsStorage;
			comp.transform.localPosition = UnityEngine.Vector3.zero;
			comp.transform.localRotation = UnityEngine.Quaternion.identity;
			comp.transform.localScale = UnityEngine.Vector3.zero;
			this.blurComponentFirst = comp.GetComponent<Blur>();
		}
		{
			var comp = UnityEngine.Object.Instantiate(this.sourceSecond) as UnityEngine.GameObject;
			comp.transform.parent = componentsStorage;
			comp.transform.localPosition = UnityEngine.Vector3.zero;
			comp.transform.localRotation = UnityEngine.Quaternion.identity;
			comp.transform.localScale = UnityEngine.Vector3.zero;
			this.blurComponentSecond = comp.GetComponent<Blur>();
		}
	}

	public override void OnStart(Window window, Tweener tweener) {
		tweener.removeTweens(window);
	}

	public override void OnEnd(Window window, Tweener tweener) {
		
	}

	public override void OnReset(Window window, Tweener tweener, bool forward) {
		this.Reset(window, tweener, forward);
	}
	
	public override void OnShow(Window window, float time, Tweener _tweener) {
		this.SetBlur(window, time, Windows.instance.tweener);
	}

	public override void OnHide(Window window, float time, Tweener _tweener) {
		this.UnsetBlur(window, time, Windows.instance.tweener);
	}

	public void Reset(Window window, Tweener tweener, bool forward) {
		
	}

	/// <summary>
	/// Moves the effect camera to depth, cancels earlier tweens tagged with this component, and
	/// tweens value from from to to; blurSize is value times strength, e.g. 0.5 with strength 3
	/// gives 1.5. A fade to 0 turns the component off when it completes or is cancelled.
	/// </summary>
	private void SetEffect(Blur comp, float depth, float time, ME.Tweener tweener, float from, float to) {
		comp.camera.depth = depth;
		comp.enabled = true;
		tweener.removeTweens(comp);
		tweener.addTween(comp, time, from, to)
			.onUpdate(
				(blur, value) => {
					blur.enabled = true;
					blur.blurSize = UnityEngine.Mathf.Lerp(0f, this.strength, value);
				}
			)
			.onComplete(
				blur => {
					if (to <= 0f) comp.enabled = false;
				}
			)
			.onCancel(
				blur => {
					if (to <= 0f) comp.enabled = false;
				}
			)
			.tag(comp);
	}

	public void SetBlur(Window window, float time, Tweener tweener) {
		// Half a depth step below the window puts the blur between it and the window under it,
		// e.g. 21.0 - 0.25 = 20.75, above a window at 20.5.
		this.SetEffect(this.blurComponentFirst, window.camera.depth - Windows.GetDepthStep() / 2f, time, tweener, 0f, 1f);
		var idx = Windows.GetCountCreatedWithPostEffect();
		if (idx > 0) {
			// Looks for the post-effect window at position idx - 1 with this window left out;
			// without one, the second blur is switched off at once.
			var windowBelow = Windows.GetWindowWithPostEffect(idx - 1, window);
			if (windowBelow != null) {
				this.SetEffect(this.blurComponentSecond, windowBelow.camera.depth - Windows.GetDepthStep() / 2f, time, tweener, 1f, 0f);
			} else {
				this.blurComponentSecond.blurSize = 0f;
				this.blurComponentSecond.enabled = false;
			}
		} else {
			this.blurComponentSecond.blurSize = 0f;
			this.blurComponentSecond.enabled = false;
		}
	}

	public void UnsetBlur(Window window, float time, Tweener tweener) {
		// Reverse of SetBlur: the top blur fades out and the one under the lower window fades back
		// in.
		this.SetEffect(this.blurComponentFirst, window.camera.depth - Windows.GetDepthStep() / 2f, time, tweener, 1f, 0f);
		var idx = Windows.GetCountCreatedWithPostEffect();
		if (idx > 0) {
			var windowBelow = Windows.GetWindowWithPostEffect(idx - 1, window);
			if (windowBelow != null) {
				this.SetEffect(this.blurComponentSecond, windowBelow.camera.depth - Windows.GetDepthStep() / 2f, time, tweener, 0f, 1f);
			} else {
				this.blurComponentSecond.blurSize = 0f;
				this.blurComponentSecond.enabled = false;
			}
		} else {
			this.blurComponentSecond.blurSize = 0f;
			this.blurComponentSecond.enabled = false;
		}
	}

}
