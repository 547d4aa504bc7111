/*
 * Wraps one callback as an Rx observer that forwards each value to it, ignoring errors and
 * completion.
 */
using System;
using System.Reactive;
namespace VellaLix.Service.RestAPI.Rx
{
    public class XyObserver<T>: ObserverBase<T>
    {
        private readonly Action<T> next;

        public XyObserver(Action<T> onNext)
        {
            next = onNext;
        }


        protected override void OnNextCore(T value)
        {
            // With a null callback, each value is simply dropped.
            next?.Invoke(value);
        }

        protected override void OnErrorCore(Exception error)
        {
        }

        protected override void OnCompletedCore()
        {
        }
    }
}
