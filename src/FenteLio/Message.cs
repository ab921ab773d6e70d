/*
 * Keeps a serializable list of message entries, each tagged with a counter-based id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace FenteLio
{
		[Serializable]
		public class Message
		{
				public int currentIndex;
				public List<MessageData> datas;

				public void AddData (int msgId)
				{
						if (this.datas == null) {
								this.datas = new List<MessageData> ();
						}

						MessageData data = new MessageData ();
						// The counter is incremented before use and wraps from 101 to 0, so ids
						// run 1 to 100 and then cycle from 0 to 100, repeating once the list grows
						// past 101 entries.
						this.currentIndex++;
						if (this.currentIndex > 100) {
								this.currentIndex = 0;
						}
						data.id = this.currentIndex;
						data.msgId = msgId;
						this.datas.Add (data);
				}
		}
}
