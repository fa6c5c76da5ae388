/*
 * Activation states with implicit values: Active 0, DeActive 1, None 2.
 */
using UnityEngine;

namespace LANVAREX {
	public enum AdvertisingActivateType {
		Active =0,
		DeActive,
		None
	};
}
