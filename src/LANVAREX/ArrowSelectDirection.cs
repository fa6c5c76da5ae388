/*
 * Arrow click directions visible only inside the assembly: right is 0, left is 1.
 */
using UnityEngine;

namespace LANVAREX {
	internal enum ArrowSelectDirection {
		RIGHT_ARROW_CLK		= 0,
		LEFT_ARROW_CLK,
	};
}
