/*
 * Runs frame-driven timers: a hidden TimersEngine calls Timers.Update every frame, which advances
 * each entry by Time.deltaTime and runs its callback once the interval is reached. Entries are
 * keyed by the callback delegate itself.
 */
using UnityEngine;

namespace Utility
{
    class Anymous_T
    {
        public float interval;
        public int repeat;
        public TimerCallback callback;
        public object param;
        public float elapsed;
        /// <summary>
        /// Set by Remove so that an entry already in the current Update snapshot is skipped.
        /// </summary>
        public bool deleted;

        public void set(float interval, int repeat, TimerCallback callback, object param)
		{
            this.interval = interval;
            this.repeat = repeat;
            this.callback = callback;
            this.param = param;
        }
    };

    class TimersEngine : MonoBehaviour
    {
        void Update()
        {
            Timers.inst.Update();
        }
    }   

    /// <summary>
    /// Calls each callback after its interval, repeat times (0: until removed), from the frame loop
    /// through a TimersEngine that the first use places. A callback added again is restarted.
    /// </summary>
    public class Timers
    {
        static Timers _inst;
        System.Collections.Generic.Dictionary<TimerCallback, Anymous_T> _items = new System.Collections.Generic.Dictionary<TimerCallback, Anymous_T>();

        public static Timers inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new Timers();
                    GameObject engine = new GameObject("Timers");
                    Object.DontDestroyOnLoad(engine);
                    engine.AddComponent<TimersEngine>();
                }
                return _inst;
            }
        }

        public void Add(float interval, int repeat, TimerCallback callback)
        {
            Add(interval, repeat, callback, null);
        }

        public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
        {
            Anymous_T t;
            // Reusing the existing entry for the same delegate resets its interval, repeat count
            // and elapsed time.
            if (!_items.TryGetValue(callback, out t))
            {
                t = new Anymous_T();
                _items[callback] = t;
            }
            t.set(interval, repeat, callback, callbackParam);
            t.elapsed = 0;
            t.deleted = false;
        }

        public void Remove(TimerCallback callback)
        {
            Anymous_T t;
            if (_items.TryGetValue(callback, out t))
            {
                t.deleted = true;
                _items.Remove(callback);
            }
        }

        public void Update()
        {
            // Iterates a copy of the values, so callbacks may add or remove timers during the
            // loop.
            foreach (Anymous_T t in new System.Collections.Generic.List<Anymous_T>(_items.Values))
            {
                if (t.deleted)
                {
                    continue;
                }
                t.elapsed += Time.deltaTime;
                if (t.elapsed < t.interval)
                {
                    continue;
                }
                // Leftover time carries over and a timer fires at most once per frame; e.g.
                // interval 0.5 with frames of 0.3 fires on the second frame, leaving 0.1.
                t.elapsed -= t.interval;
                // Repeat 0 never counts down; a positive count removes the entry before its last
                // call, so the callback may add itself again.
                if (t.repeat > 0 && --t.repeat == 0)
                {
                    Remove(t.callback);
                }
                t.callback(t.param);
            }
        }
    }
}
