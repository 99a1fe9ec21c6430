/*
 * Fills a message window's caption, text and button label from the WindowsTexts passed as
 * fromObject; its hide and close handlers do nothing.
 */
using UnityEngine;

public class MessageBox : WindowEvent {

	public TBTap CloseButton;
	public UILabel CloseButtonText;

	public UILabel CaptionLabel;
	public UILabel TextLabel;

	private WindowsTexts windowTexts;

	public class WindowsTexts {

		public string Caption;
		public string Text;
		public string CloseButtonText;

	}
	
	public override void OnInit(object fromObject) {
		// fromObject must be a WindowsTexts: otherwise the cast yields null and the next line
		// throws.
		this.windowTexts = fromObject as WindowsTexts;
		this.CaptionLabel.text = this.windowTexts.Caption;
		this.TextLabel.text = this.windowTexts.Text;
		this.CloseButtonText.text = this.windowTexts.CloseButtonText;
	}

	public override void OnHideEnd(Window window) {
		
	}

	public void Close(TBTap a) {
		
	}

}
