// Stand-in for CommonLibrary.NET (ComLib), which no package registry here serves: only the
// scheduler and extension members that ReportNotification calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ComLib
{
    public static class CollectionExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> items)
        {
            return !items.Any();
        }
    }
}

namespace ComLib.Extensions
{
    public static class NumberExtensions
    {
        public static TimeSpan Minutes(this int minutes)
        {
            return TimeSpan.FromMinutes(minutes);
        }
    }
}

namespace ComLib.Scheduling
{
    public class Trigger
    {
        /// <summary>Milliseconds between two runs.</summary>
        public int Interval { get; set; }
    }

    public static class Scheduler
    {
        // Holds every timer so that none is collected while the program runs.
        private static readonly List<Timer> Timers = new List<Timer>();

        /// <summary>Runs the action every trigger.Interval milliseconds on a pool thread.</summary>
        public static void Schedule(string name, Trigger trigger, Action action)
        {
            lock (Timers)
            {
                Timers.Add(new Timer(state => action(), name, trigger.Interval, trigger.Interval));
            }
        }
    }
}
