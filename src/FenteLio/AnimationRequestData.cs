/*
 * Plain payload that names a target by type and id and carries a list of animation ids.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FenteLio
{
		public class AnimationRequestData
		{

				public int target_type;
				public int target_id;
				public List<int> animation_ids;

				public AnimationRequestData ()
				{
				}
		}
}
