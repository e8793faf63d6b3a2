// Stand-in for UniRx: the operators the game uses, handed on to System.Reactive.
using System;

namespace UniRx
{
	public static class Observable
	{
		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return System.Reactive.Linq.Observable.Where(source, predicate);
		}
	}
}
