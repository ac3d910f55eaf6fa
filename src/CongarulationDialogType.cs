using UnityEngine;

/// <summary>
/// CongratulationDialog's layouts, in the order of its indicator's states.
/// </summary>
public enum CongarulationDialogType {
	Promotion,
	ContractAndPromotion
}
