/*
 * Uses the value as an index into values and falls back to the plain number when it is past the
 * end.
 */
using UnityEngine;

public class UISliderEnumFormat : UISliderFormat {

	public string[] values;


	public override string GetFormatValue (int value){
		return value < values.Length ? values[value] : base.GetFormatValue (value);
	}
}
