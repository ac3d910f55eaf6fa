/*
 * Multipurpose info dialog with three layouts chosen through the type indicator: plain text, a
 * titled message, or an army listing. The army layout widens its header to fit the name and fills
 * one creature slot per troop.
 */
using UnityEngine;

public class InfoDialog : Dialog 
{
	private const string DEFAULT_ENEMY = "Enemy Troops";
	
	public UIButton doneButton;

	public UIIndicator type;
	
	public UIText textLabel;
	public UIText titleLabel;
	public UIText infoLabel;
	public UIText nameLabel;
	
	public UITextRenderer headerRenderer;
	public PlaneNineEditor headerEditor;
	
	public CreatureInfo[] creatureInfos;
	
	public float minWidth = 320;
	public float border = 64;
	
	void Start ()
	{
		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};
	}
	
	public void Show(string text)
	{
		type.SetState((int)InfoDialogType.Text);
		textLabel.text = text;
		Show();
	}
	
	public void Show(string title, string info)
	{
		type.SetState((int)InfoDialogType.Message);
		titleLabel.text = title;
		infoLabel.text = info;
		Show();
	}
	
	public void Show(Army army)
	{
		Show(DEFAULT_ENEMY, army);
	}
	
	public void Show(string title, Army army)
	{			
		type.SetState((int)InfoDialogType.Cretaures);
		
		nameLabel.text = title;
		
		var size = headerEditor.size;
		// Header width is the text width plus border, at least minWidth: 200 + 64 becomes 320 with
		// the defaults.
		size.x = Mathf.Max(headerRenderer.textWidth + border, minWidth);
		
		headerEditor.size = size;
		
		// Loops over creatureInfos, so army.troops needs at least as many entries; troops with no
		// units clear their slot.
		for (int i = 0; i < creatureInfos.Length; i++) {
			var troop = army.troops[i];
			
			if (troop.count > 0) {					
				var creature = CreatureResource.GetCreatureByIndex(troop.type);
				
				creatureInfos[i].SetCreature(creature.name, troop.size, creature.icon);
			} else {
				creatureInfos[i].SetCreature(null);
			}
		}
		
		Show();
	}
}
