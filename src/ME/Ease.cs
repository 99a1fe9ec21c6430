namespace ME {

	/// <summary>
	/// Easing curves of ME.Tweener.
	/// </summary>
	public enum Ease {
		Linear,
		OutExpo
	}

}
