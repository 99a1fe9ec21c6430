/*
 * Hides the owning window on a close-button tap and drops the handler when hiding ends.
 */
using UnityEngine;

public class CloseWindow : WindowEvent {

	public TBTap CloseButton;
	
	public override void OnInit() {
		this.CloseButton.OnTap += Close;
	}

	public override void OnHideEnd(Window window) {
		this.CloseButton.OnTap -= Close;
	}

	public void Close(TBTap a) {
		this.GetWindow().Hide();
	}

}
