/*
 * Serializable wrapper around a list of integer ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace FenteLio
{
		[Serializable]
		public class DialogCheckedData
		{
				public List<int> ids;
		}
}
