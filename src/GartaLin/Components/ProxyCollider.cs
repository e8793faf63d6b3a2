/*
 * Stores a GameObject reference, set in the inspector, for code that finds this component.
 */
using UnityEngine;

namespace GartaLin.Components
{
	public class ProxyCollider : MonoBehaviour
	{
		public GameObject parent;
	}
}
