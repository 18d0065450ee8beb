/*
 * Serializable shape of one label on a board, linked through idBoard, with its name and colour.
 */
using System;

namespace EasyFeedback.APIs {
	[Serializable]
	public struct Label {
		public string id;
		public string idBoard;
		public string name;
		public string color;
	}
}
