using System;

namespace ME {

	/// <summary>
	/// One tween of ME.Tweener: a value from "from" to "to" over duration seconds, handed to onUpdate
	/// with the target; set up through the chained calls.
	/// </summary>
	public class Tween<T> : Tweener.ITween {

		private readonly T target;
		private readonly float duration;
		private readonly float from;
		private readonly float to;
		private float time;
		private Ease easeType = Ease.Linear;
		private Action<T, float> updateAction;
		private Action<T> completeAction;
		private Action<T> cancelAction;
		private object tagObject;

		public Tween(T target, float duration, float from, float to) {
			this.target = target;
			this.duration = duration;
			this.from = from;
			this.to = to;
		}

		public Tween<T> ease(Ease ease) {
			this.easeType = ease;
			return this;
		}

		public Tween<T> onUpdate(Action<T, float> action) {
			this.updateAction = action;
			return this;
		}

		public Tween<T> onComplete(Action<T> action) {
			this.completeAction = action;
			return this;
		}

		public Tween<T> onCancel(Action<T> action) {
			this.cancelAction = action;
			return this;
		}

		public Tween<T> tag(object tag) {
			this.tagObject = tag;
			return this;
		}

		public object Tag { get { return this.tagObject; } }

		/// <summary>
		/// Advances the tween; true once it has reached "to" and called onComplete.
		/// </summary>
		public bool Step(float deltaTime) {
			this.time += deltaTime;
			float k = (this.duration > 0f) ? Math.Min(this.time / this.duration, 1f) : 1f;
			if (this.easeType == Ease.OutExpo && k < 1f) k = 1f - (float)Math.Pow(2.0, -10.0 * k);
			this.updateAction.CallCallback(this.target, this.from + (this.to - this.from) * k);
			if (k < 1f) return false;
			this.completeAction.CallCallback(this.target);
			return true;
		}

		public void Cancel() {
			this.cancelAction.CallCallback(this.target);
		}

	}

}
