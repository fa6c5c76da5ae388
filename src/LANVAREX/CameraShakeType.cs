/*
 * Shake kinds with explicit values: Roll 0, Vertical 1, Horizontal 2.
 */
namespace LANVAREX
{
	public enum CameraShakeType
	{
		Roll = 0, 
		Vertical = 1,
		Horizontal = 2,

	}
}
