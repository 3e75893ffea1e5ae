// Stand-in for UniRx: EveryUpdate (once a frame, run by the stand-in engine), Where, Subscribe,
// AddTo (disposed when the object is destroyed), Button.OnClickAsObservable and Unit.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    class Source<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, Action> subscribe;

        public Source(Func<IObserver<T>, Action> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return new Subscription { dispose = subscribe(observer) };
        }
    }

    class Subscription : IDisposable
    {
        public Action dispose;

        public void Dispose()
        {
            if (dispose != null)
                dispose();
            dispose = null;
        }
    }

    class Observer<T> : IObserver<T>
    {
        readonly Action<T> next;

        public Observer(Action<T> next)
        {
            this.next = next;
        }

        public void OnNext(T value)
        {
            next(value);
        }

        public void OnError(Exception error)
        {
            throw error;
        }

        public void OnCompleted()
        {
        }
    }

    public static class Observable
    {
        internal static readonly List<Action> ticks = new List<Action>();

        internal static void Tick()
        {
            foreach (Action tick in ticks.ToList())
                if (ticks.Contains(tick))
                    tick();
        }

        public static IObservable<long> EveryUpdate()
        {
            return new Source<long>(o =>
            {
                long n = 0;
                Action tick = () => o.OnNext(n++);
                ticks.Add(tick);
                return () => ticks.Remove(tick);
            });
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            // Only values pass through: an error from the source is thrown where it arises and
            // completion is dropped, whereas UniRx's Where sends both on to the subscriber.
            return new Source<T>(o => source.Subscribe(new Observer<T>(v =>
            {
                if (predicate(v))
                    o.OnNext(v);
            })).Dispose);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new Observer<T>(onNext));
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            component.gameObject.onDestroy.Add(disposable.Dispose);
            return disposable;
        }

        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return new Source<Unit>(o =>
            {
                Action click = () => o.OnNext(Unit.Default);
                button.onClick.AddListener(click);
                return () => button.onClick.RemoveListener(click);
            });
        }
    }
}
