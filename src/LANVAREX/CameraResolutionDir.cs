/*
 * Two axis choices with implicit values: Dir_X is 0 and Dir_Y is 1.
 */
using UnityEngine;

namespace LANVAREX
{
	public enum CameraResolutionDir
	{
		Dir_X,
		Dir_Y
	};
}
