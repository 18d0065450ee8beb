/*
 * Holds a single subscription flag in its _value field.
 */
using System;

namespace EasyFeedback.APIs {
	[Serializable]
	public struct Subscribed {
		public bool _value;
	}
}
