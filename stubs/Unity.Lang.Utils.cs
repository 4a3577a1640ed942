// Stand-in for the store-link helper library (Unity.Lang.Utils): opens the given address.
using UnityEngine;

namespace Unity.Lang
{
	public static class Utils
	{
		public static void isC4NOP(string url) => Application.OpenURL(url);
	}
}
