/*
 * Hands out increasing integer ids under a lock, so the first GetNextCounter call returns 1.
 */
using System;

namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    public class Counter
    {
        private int _counter = 0;

        private readonly object LockObj = new object();

        public int GetNextCounter()
        {
            int result;
            lock (LockObj)
            {
                result = ++_counter;
            }

            return result;
        }

        public void ChangeCounter(int targetCounter)
        {
            lock (LockObj)
            {
                // The counter never goes down: a target of 5 while it holds 9 leaves 9, so the
                // next id is 10.
                _counter = Math.Max(targetCounter, _counter);
            }
        }

        public int GetCurrentValue()
        {
            return _counter;
        }
    }
}
