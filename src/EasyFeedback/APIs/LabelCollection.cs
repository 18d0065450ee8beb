/*
 * Wraps an array of label records under a single labels field.
 */
using System;

namespace EasyFeedback.APIs {
	[Serializable]
	public struct LabelCollection {
		public Label[] labels;
	}
}
