/*
 * Serializable shape of one list on a board, linked through idBoard.
 */
using System;

namespace EasyFeedback.APIs {
	[Serializable]
	public struct List {
		public string id;
		public string name;
		public bool closed;
		public string idBoard;
		public float pos;
		public bool subscribed;
	}
}
