// Stand-in for UniRx (reactive extensions for Unity): UniRx.IObservable<T>, the .NET 3.5-era observable type, over System.IObservable<T>.
using System;

namespace UniRx
{
    public interface IObservable<T> : System.IObservable<T>
    {
    }

    /// <summary>Presents any System.IObservable (System.Reactive operators) as a UniRx.IObservable.</summary>
    internal sealed class ObservableWrapper<T> : IObservable<T>
    {
        private readonly System.IObservable<T> _source;

        public ObservableWrapper(System.IObservable<T> source)
        {
            _source = source;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _source.Subscribe(observer);
        }
    }
}
