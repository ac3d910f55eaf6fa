/*
 * Item description dialog that sizes its frame to the title width, at least minWidth, and shows
 * its view directly rather than through the root states controller; Hide turns it off.
 */
using UnityEngine;

public class ItemInfoDialog : Dialog 
{
	public UIButton doneButton;
	public UIText titleLabel;
	public UIText textLabel;
	
	public UITextRenderer headerRenderer;
	public PlaneNineEditor planeNineEditor;
	
	public float minWidth;
	public float border;
	
	void Start()
	{
		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};
	}
	
	public void Show(string title, string text)
	{
		titleLabel.text = title;
		textLabel.text = text;
		
		var size = planeNineEditor.size;
		size.x = Mathf.Max(minWidth, headerRenderer.textWidth + border);
		
		planeNineEditor.size = size;
		
		view.show = true;
		
		OnShowed();
	}
	
	public void Hide()
	{
		view.show = false;
	}
}
