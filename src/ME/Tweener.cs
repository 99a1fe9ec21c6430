using System.Collections.Generic;
using UnityEngine;

namespace ME {

	/// <summary>
	/// Tween engine of the window framework: runs its tweens every frame in real time, so window
	/// animations also play while the game is paused.
	/// </summary>
	public class Tweener : MonoBehaviour {

		public interface ITween {
			object Tag { get; }
			bool Step(float deltaTime);
			void Cancel();
		}

		private readonly List<ITween> tweens = new List<ITween>();

		public Tween<T> addTween<T>(T target, float duration, float from, float to) {
			var tween = new Tween<T>(target, duration, from, to);
			this.tweens.Add(tween);
			return tween;
		}

		/// <summary>
		/// Stops every tween with this tag and calls its onCancel.
		/// </summary>
		public void removeTweens(object tag) {
			foreach (var tween in this.tweens.ToArray()) {
				if (object.Equals(tween.Tag, tag) == false) continue;
				this.tweens.Remove(tween);
				tween.Cancel();
			}
		}

		private void Update() {
			foreach (var tween in this.tweens.ToArray()) {
				if (this.tweens.Contains(tween) == true && tween.Step(Time.unscaledDeltaTime) == true) this.tweens.Remove(tween);
			}
		}

	}

}
