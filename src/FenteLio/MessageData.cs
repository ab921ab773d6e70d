/*
 * Serializable entry pairing the counter id from Message.AddData with a message id.
 */
using UnityEngine;
using System;

namespace FenteLio
{
		[Serializable]
		public class MessageData
		{
				public int id;
				public int msgId;
		}
}
