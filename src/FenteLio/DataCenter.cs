/*
 * Declares a singleton component that adds no members of its own beyond what SingleMonoBehaviour
 * provides.
 */
using UnityEngine;

namespace FenteLio
{  
	public class DataCenter : SingleMonoBehaviour<DataCenter> {

	}
}
