/*
 * Wraps an array of board records under a single boards field.
 */
using System;

namespace EasyFeedback.APIs {
	[Serializable]
	public struct BoardCollection {
		public Board[] boards;
	}
}
