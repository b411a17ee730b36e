/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace Tordara.Grids {
	public class EmptyCell : MonoBehaviour {
	
	}
}
