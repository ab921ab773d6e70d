/*
 * Declares a dialog that adds nothing to BaseDialog and uses its behaviour unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
	public class FpgetDialog : BaseDialog
	{
	}
}
