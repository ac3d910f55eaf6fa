/*
 * Pages a list of items across a fixed set of buttons: a delegate supplies the item count and
 * fills each button, next and back move between pages, and a label shows "page/pages". Refresh
 * must run first because it stores the delegate and computes the page count. Button clicks are
 * reported as absolute item indexes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPageView : MonoBehaviour {

	public List<UIButton> buttons;
	public UIButton nextButton;
	public UIButton backButton;
	public UIText pagesLabel;

	public event System.Action<UIPageView, int> onElementClicked;

	UIPageViewDelegate pageViewDelegate;
	int page = 0;
	int pages = 0;
	int elementCount = 0;

	void Start(){
		nextButton.onClicked += (a) => { SetPage(page + 1); };
		backButton.onClicked += (a) => { SetPage(page - 1); };
		
		for (int i=0; i<buttons.Count; i++) {
			buttons[i].onClicked += OnButtonClicked;
		}
	}

	void OnButtonClicked (UIButton button){
		// With 4 buttons, the second button on page 2 reports 1 + 2 * 4 = 9.
		if (onElementClicked != null) onElementClicked(this, buttons.IndexOf(button) + page * buttons.Count);
	}

	public void Refresh (UIPageViewDelegate pageViewDelegate){
		this.pageViewDelegate = pageViewDelegate;
		elementCount = pageViewDelegate.GetElementCount();
		// Rounds up: 10 items on 4 buttons gives 3 pages; 0 items gives 0 pages.
		pages = Mathf.CeilToInt(elementCount / (float)buttons.Count);
		SetPage(Mathf.Clamp(page, 0, pages));
	}

	public void SetPage (int value){
		// The upper bound is at least 0, so with no pages the page stays 0 and both next and back
		// end up disabled.
		page = Mathf.Clamp (value, 0, Mathf.Max(pages - 1, 0));
		nextButton.disable = page + 1 >= pages;
		backButton.disable = page == 0;
		UpdateElements();
		pagesLabel.text = pages > 0 ? string.Format("{0}/{1}", page + 1, pages) : string.Empty;
	}

	void UpdateElements (){
		for (int i=0; i<buttons.Count; i++) {
			UIButton button = buttons[i];
			int element = i + page * buttons.Count;
			// Buttons past the last item on the final page are disabled rather than filled; with
			// no items the delegate is never called.
			if (element < elementCount) {
				button.disable = false;
				pageViewDelegate.SetElement(element, button);
			}else{
				button.disable = true;
			}
		}
	}
}
