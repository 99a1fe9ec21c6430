using UnityEngine;

namespace ME.Components {

	/// <summary>
	/// A pop-up label and the animation that plays it.
	/// </summary>
	public class LabelProvider : MonoBehaviour {

		public UILabel label;
		public Animation anim;

	}

}
