/*
 * Window module that hides its window when the background is tapped while the module is active.
 */
using UnityEngine;

public class ModuleClose : WindowModule {
	
	public TBTap backgroundTap;
	
	public override string GetName() {
		return "BackgroundClose";
	}

	public override void OnInit() {
		if (this.backgroundTap != null) this.backgroundTap.OnTap += this.OnBackgroundTap;
	}
	
	private void OnBackgroundTap(TBComponent evt) {
		if (this.IsActive() == false) return;				
		// Unsubscribing first makes the close fire once, so further taps cannot call Hide again.
		if (this.backgroundTap != null) this.backgroundTap.OnTap -= this.OnBackgroundTap;
		this.GetWindow().Hide();
	}
	
}
