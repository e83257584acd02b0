/*
 * Shows localized credits text in a scrolling panel. Start lays out the grid, resets the drag
 * panel, places the label against the clip range and sizes the drag collider to the text height.
 * Update then scrolls a little each frame until the panel's local y reaches that height.
 */
using UnityEngine;

public class CreditScript_NGUI : MonoBehaviour
{
	public UIPanel		creditPanel;
	public UIDraggablePanel	dragPanel;
	public UIGrid		grid;
	public UIDragPanelContents li;
	public UILabel		creditText;

	private float textHeight;

	// Use this for initialization
	void Start ()
	{
		GameManager.ConvertUIResolutionNGUI(creditPanel, Variable.GetVector3(0.0f, 0.0f, 1000.0f));
		creditText.text = StringManager.instance.GetString("STR101");

		grid.Reposition();

		dragPanel.ResetPosition();

		UIPanel panel = dragPanel.GetComponent<UIPanel>();
		// The label's y comes from its scale height minus the clip range height, which places the
		// text relative to the visible area.
		creditText.transform.localPosition = Variable.GetVector3(
			creditText.transform.localPosition.x,
			creditText.transform.localScale.y - panel.clipRange.w,
			creditText.transform.localPosition.z
		);

		BoxCollider boxCollider = li.GetComponent<BoxCollider>();
		// The scroll limit is the label height times the font size, e.g. 50 × 20 = 1000.
		textHeight = (creditText.height * creditText.fontSize);

		boxCollider.size = Variable.GetVector3(boxCollider.size.x, textHeight, boxCollider.size.z);
		boxCollider.center = Variable.GetVector3(
			boxCollider.center.x, 
			-((creditText.height * creditText.fontSize)/2 - (creditText.fontSize - panel.clipRange.w)),
			boxCollider.center.z
		);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Scrolling stops once the panel's y reaches textHeight; the step is minus this frame's
		// deltaTime.
		if(dragPanel.transform.localPosition.y < textHeight)
		{
			dragPanel.Scroll(-Time.deltaTime);
		}		
	}


	void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.CREDIT_PANEL);
	}
}
