/*
 * Logs an error prefixed "ASSERT: " when a condition is false; execution then goes on.
 */
using UnityEngine;

namespace Garvevik
{
	public static class KDebug
	{
		// 条件が偽ならエラーとしてログに出す
		public static void ASSERT(bool condition, string message)
		{
			if (!condition) {
				Debug.LogError("ASSERT: " + message);
			}
		}
	}
}
