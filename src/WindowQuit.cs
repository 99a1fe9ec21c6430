/*
 * Window whose optional quit button logs and then quits the application; the handler is detached
 * when hiding ends.
 */
using UnityEngine;

public class WindowQuit : WindowEvent {

	public TBTap QuitButton;

	public override void OnInit() {
		if (this.QuitButton != null) this.QuitButton.OnTap += Click;
	}

	public override void OnHideEnd(Window window) {
		if (this.QuitButton != null) this.QuitButton.OnTap -= Click;
	}

	public void Click(TBTap _tap) {
		Debug.Log("QuitButton");
		Application.Quit();
	}
	
}
