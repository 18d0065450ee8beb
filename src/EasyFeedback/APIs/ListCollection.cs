/*
 * Wraps an array of list records under a single lists field.
 */
using System;

namespace EasyFeedback.APIs {
	[Serializable]
	public struct ListCollection {
		public List[] lists;
	}
}
