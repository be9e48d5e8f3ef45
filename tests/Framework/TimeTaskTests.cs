/*
 * Checks that TimeTask completes a Wait, and calls a TimeToWait timeout handler with its tag, once
 * TimeTick runs after the time has passed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FrameworkClasses.Utils;
using Xunit;

namespace Tests.Framework
{
    public class TimeTaskTests
    {
        [Fact]
        public void TimeToWaitAfterAWaitEndsWithItsTimeOut()
        {
            var time = new TimeTask();
            Task wait = time.Wait(TimeSpan.Zero);
            // The short sleep lets the zero timeout pass before TimeTick checks it.
            Thread.Sleep(5);
            time.TimeTick();
            Assert.True(wait.IsCompletedSuccessfully);

            object timedOut = null;
            time.TimeToWait(TimeSpan.Zero, timeOut: tag => timedOut = tag, tag: "round 2");
            Thread.Sleep(5);
            time.TimeTick();
            Assert.Equal("round 2", timedOut);
            Assert.False(time.IsTimeRun);
        }
    }
}
