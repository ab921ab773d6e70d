/*
 * Holds a list of serializable key and boolean pairs; the list starts empty, so entries can be
 * added without creating it first.
 */
using System;
using System.Collections.Generic;

namespace FenteLio
{
		public class Checkable
		{
				public List<CheckableData> checkables = new List<CheckableData> ();

				public Checkable ()
				{
				}
		}

		[Serializable]
		public class CheckableData
		{
				public string key;
				public bool value;
		}
}
