/*
 * Produces retry delays that stay at the minimum for the first few calls, then grow geometrically
 * toward a cap, with random jitter around each step. Each GetNextInterval call advances the call
 * counter and the current interval, and Reset restores both.
 */
using System;

namespace SyriRen.Evrotec.RemoteViewing
{
    class RandomizedRetryInterval
    {
        Random random = new Random();

        uint _minimum;
        uint _maximum;
        double _growthRate = 2;
        double _percentRandomizedWindow;
        uint _beginGrowingAfterNIntervals = 1;
        uint _intervalCounter = 1;

        uint _currentInterval;

        public RandomizedRetryInterval(uint minimum, uint maximum,
            double growthRate = 2, double percentRandomWindow = 0, uint beginGrowingAfterNIntervals = 1)
        {
            _minimum = minimum;
            _maximum = maximum;
            _growthRate = growthRate;
            _percentRandomizedWindow = percentRandomWindow;
            _beginGrowingAfterNIntervals = beginGrowingAfterNIntervals;
            _intervalCounter = 1;
            _currentInterval = _minimum;
        }

        public uint GetNextInterval()
        {
            uint randomWindowMin, retVal;

            // The post-increment compares the old count: with beginGrowingAfterNIntervals 3, calls
            // one and two return the minimum and call three starts the randomized sequence.
            if (_intervalCounter++ < _beginGrowingAfterNIntervals)
            {
                return _minimum;
            }

            // create a new window about the current interval to
            // randomize the retry
            randomWindowMin = _currentInterval - (uint)(_currentInterval * _percentRandomizedWindow);

            // return a value within the window which is twice the percentage of the current interval
            retVal = randomWindowMin + (uint)(random.Next((int)(_currentInterval * _percentRandomizedWindow * 2)));

            // grow the interval
            _currentInterval = (uint)(_currentInterval * _growthRate);
            // With minimum 1000, percent 0.25, growth 2 and maximum 8000, results fall in
            // 750–1249, then 1500–2499, then 3000–4999, after which the stored interval stays at
            // 8000.
            if (_currentInterval > _maximum) { _currentInterval = _maximum; }

            return retVal;
        }

        public void Reset()
        {
            _currentInterval = _minimum;
            _intervalCounter = 1;
        }
    }
}
