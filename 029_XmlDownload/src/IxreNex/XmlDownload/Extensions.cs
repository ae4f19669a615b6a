/*
 * Gives each thread its own lazily created Random and uses it to shuffle lists in place.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace IxreNex.XmlDownload
{
	public static class ThreadSafeRandom
	{
		[ThreadStatic] private static Random Local;

		public static Random ThisThreadsRandom => Local ?? (Local = new Random(unchecked(Environment.TickCount * 989559462) + Thread.CurrentThread.ManagedThreadId));
	}

	static class ShuffleExtension
	{
		public static void Shuffle<T>(this IList<T> list)
		{
			int n = list.Count;
			while (n > 1)
			{
				n--;
				// k is drawn from 0..n inclusive, so an element may stay where it is; each pass
				// fixes position n.
				int k = ThreadSafeRandom.ThisThreadsRandom.Next(n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}
	}
}
