/*
 * Base slider label format that writes the plain integer; subclasses override GetFormatValue.
 */
using UnityEngine;

public class UISliderFormat : MonoBehaviour {

	public virtual string GetFormatValue (int value){
		return value.ToString();
	}
}
