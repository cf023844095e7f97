// Stand-in for UniRx (reactive extensions for Unity): Observable operators (Where, AsObservable, Empty) and Subscribe(Action), handed on to System.Reactive.
using System;
using ReactiveLinq = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<T> Empty<T>()
        {
            return new ObservableWrapper<T>(ReactiveLinq.Empty<T>());
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new ObservableWrapper<T>(ReactiveLinq.Where(source, predicate));
        }

        public static IObservable<T> AsObservable<T>(this IObservable<T> source)
        {
            return new ObservableWrapper<T>(ReactiveLinq.AsObservable(source));
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }
    }
}
