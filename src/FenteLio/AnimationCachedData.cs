/*
 * Holds a loaded AssetBundle together with nested lists of animation detail entries grouped under
 * integer keys.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FenteLio
{
		public class AnimationCachedData
		{
				public AssetBundle ab;
				public Dictionary<int, List<List<AnimationDetailJson.AnimationDetailData>>> animationDetails;


		}
}
