/*
 * Bottom menu panel whose seven optional buttons share one tap handler that only logs which button
 * was tapped. Handlers are attached in OnInit and detached when hiding ends, each guarded so
 * unassigned buttons are skipped.
 */
using UnityEngine;

public class WindowBottomPanel : WindowEvent {

	public TBTap GarageButton;
	public TBTap CarDealerButton;
	public TBTap BestRacersButton;
	public TBTap MoreGamesButton;
	public TBTap VKButton;
	public TBTap FaceBookButton;
	public TBTap SettingsButton;

	public override void OnInit() {
		if (this.GarageButton != null) this.GarageButton.OnTap += Click;
		if (this.CarDealerButton != null) this.CarDealerButton.OnTap += Click;
		if (this.BestRacersButton != null) this.BestRacersButton.OnTap += Click;
		if (this.MoreGamesButton != null) this.MoreGamesButton.OnTap += Click;
		if (this.VKButton != null) this.VKButton.OnTap += Click;
		if (this.FaceBookButton != null) this.FaceBookButton.OnTap += Click;
		if (this.SettingsButton != null) this.SettingsButton.OnTap += Click;
	}

	public override void OnHideEnd(Window window) {
		if (this.GarageButton != null) this.GarageButton.OnTap -= Click;
		if (this.CarDealerButton != null) this.CarDealerButton.OnTap -= Click;
		if (this.BestRacersButton != null) this.BestRacersButton.OnTap -= Click;
		if (this.MoreGamesButton != null) this.MoreGamesButton.OnTap -= Click;
		if (this.VKButton != null) this.VKButton.OnTap -= Click;
		if (this.FaceBookButton != null) this.FaceBookButton.OnTap -= Click;
		if (this.SettingsButton != null) this.SettingsButton.OnTap -= Click;
	}

	public void Click(TBTap _tap) {
		// Buttons are told apart by the name of the tapped object's parent; a button object with
		// no parent would throw here.
		Debug.Log(_tap.gameObject.transform.parent.name);
	}
	
}
