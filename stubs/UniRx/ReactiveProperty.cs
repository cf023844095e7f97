// Stand-in for UniRx (reactive extensions for Unity): ReactiveProperty<T>, a value that tells its subscribers when it changes (a System.Reactive BehaviorSubject).
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx
{
    /// <summary>Subscribers get the current value at once, then each new value that differs from the last.</summary>
    public class ReactiveProperty<T> : IObservable<T>
    {
        private readonly BehaviorSubject<T> _subject;

        public ReactiveProperty() : this(default(T))
        {
        }

        public ReactiveProperty(T initialValue)
        {
            _subject = new BehaviorSubject<T>(initialValue);
        }

        public T Value
        {
            get { return _subject.Value; }
            set
            {
                if (!EqualityComparer<T>.Default.Equals(_subject.Value, value))
                    _subject.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _subject.Subscribe(observer);
        }

        public override string ToString()
        {
            return Value == null ? "(null)" : Value.ToString();
        }
    }
}
