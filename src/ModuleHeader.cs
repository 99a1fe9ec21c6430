/*
 * Window module that shows the window's title in its header label, with fixed fallback text when
 * the title is null or empty.
 */
using UnityEngine;

public class ModuleHeader : WindowModule {

	public UILabel header;

	public override string GetName() {
		return "Header";
	}

	public override void OnInit() {
		var title = this.GetWindow().GetTitle();
		if (string.IsNullOrEmpty(title) == true) title = "Window has no title";
		this.header.text = title;
	}

	public override void OnHideEnd(Window window) {
	}

}
