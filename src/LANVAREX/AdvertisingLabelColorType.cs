/*
 * Label color modes numbered 0 to 3, with None as the last value.
 */
using UnityEngine;

namespace LANVAREX {
	public enum AdvertisingLabelColorType {
		BaseColor =0,
		GradientColor,
		BaseGradientColor,
		None
	};
}
