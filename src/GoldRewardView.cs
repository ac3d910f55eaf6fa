/*
 * Write-only gold property that prints the amount into the gold label.
 */
using UnityEngine;

public class GoldRewardView : UIContainer
{
	public UIText goldLabel;
	
	public int gold {
		set {
			goldLabel.text = value.ToString();
		}
	}
}
