using UnityEngine;

/// <summary>
/// InfoDialog's layouts, in the order of its indicator's states.
/// </summary>
public enum InfoDialogType {
	Text,
	Message,
	Cretaures
}
