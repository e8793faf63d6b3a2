using UnityEngine;

namespace GartaLin.Components {
	/// <summary>
	/// Marks an object that goes once the full version is bought (UIGlobalMapWindow turns them off).
	/// </summary>
	public class FullVersionDeactivator : MonoBehaviour {
	}
}
