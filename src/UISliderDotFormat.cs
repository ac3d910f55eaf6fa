/*
 * Reads the value as tenths and shows it as a decimal, so 37 becomes "3.7".
 */
using UnityEngine;

public class UISliderDotFormat: UISliderFormat {

	public override string GetFormatValue (int value){
		int whole = value / 10;
		int tenths = value - whole *10;
		return string.Format("{0}.{1}", whole, tenths);
	}

}
