/*
 * Checks that XyObserver passes each value to its action and swallows an error instead of
 * rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using VellaLix.Service.RestAPI.Rx;
using Xunit;

namespace Galvelio.Tests
{
    public class XyObserverTests
    {
        [Fact]
        public void PassesValuesToItsActionAndIgnoresErrors()
        {
            var seen = new List<int>();
            // The source emits 1 and 2 and then fails, so only those two values reach the list and
            // Subscribe does not throw.
            var source = Observable.Range(1, 2).Concat(Observable.Throw<int>(new InvalidOperationException()));

            source.Subscribe(new XyObserver<int>(seen.Add));

            Assert.Equal(new[] { 1, 2 }, seen);
        }
    }
}
