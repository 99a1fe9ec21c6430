/*
 * Window whose optional bank button logs a message when tapped; the handler is removed once hiding
 * ends.
 */
using UnityEngine;

public class WindowNoGold : WindowEvent {

	public TBTap BankButton;

	public override void OnInit() {
		if (this.BankButton != null) this.BankButton.OnTap += GoToBank;
	}

	public override void OnHideEnd(Window window) {
		if (this.BankButton != null) this.BankButton.OnTap -= GoToBank;
	}

	public void GoToBank(TBTap _tap) {
		Debug.Log("GoToBank");
	}

}
