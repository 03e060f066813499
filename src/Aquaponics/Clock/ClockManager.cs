/*
 * Runs the game clock as an ordered chain of counter units that advance like an odometer, and
 * notifies subscribers per unit type. Call init first, then addClockUnit with the lowest unit
 * first, since index 0 is the unit each step increments and overflow carries toward higher
 * indices. Then subscribe, then activate, which restores saved values, publishes every unit once
 * and hooks the per-tick update. Pausing stops accumulation without unhooking, and ClockTransient
 * reads values back through getUnitValue when saving.
 */
using System;
using System.Collections.Generic;
using Aquaponics.GameTick;
using Quantum.Core.Common;
using Quantum.Core.Data.Transient;
using UnityEngine;

namespace Aquaponics.Clock
{
    public class ClockManager
    {
        public static  ClockManager getInstance()
        {
            // Created on the first request and kept in a static field; init, not a new instance,
            // is what resets its state.
            return __instance ?? (__instance = new ClockManager());
        }

        private List<ClockUnit>                                     clockUnits  = new List<ClockUnit>();
        private Dictionary<EClockUnitType, List<IClockSubscriber>>  subscribers = new Dictionary<EClockUnitType, List<IClockSubscriber>>();

        private static  ClockManager    __instance;
        private         IClockTransient data;
        /// <summary>
        /// Seconds of accumulated frame time per clock step.
        /// </summary>
        private         float           updateInterval    = 1f;
        private         float           accumulatedTick;
        private         bool            paused;

        public event Action OnClockPaused;
        public event Action OnClockResumed;

        /// <summary>
        /// Clearing here after units were added drops every unit and subscriber already registered.
        /// </summary>
        public void init()
        {
            clockUnits.Clear();
            subscribers.Clear();
            accumulatedTick = 0;
            paused          = false;
        }

        /// <summary>Configure how often the clock updates. Default: 1 second.</summary>
        public void setUpdateInterval(float _intervalSeconds)
        {
            updateInterval = _intervalSeconds;
        }

        public void activate()
        {
            if (Transient<ClockTransient>.isEmpty())
            {
                // The first activation creates the clock record; later activations reuse the first
                // one that exists.
                data = Transient<ClockTransient>.make();
            }
            else
            {
                data = Transient<ClockTransient>.first();
            }

            loadTransientData();
            for (int i = 0; i < clockUnits.Count; i++)
            {
                // Subscribers registered before activate see the restored values now; those added
                // later wait for their unit's next change.
                publishUpdateClock(clockUnits[i]);
            }

            // Unhooking before hooking keeps repeated activate calls from ticking twice.
            GameTickManager gameTickManager = DDOLSingleton<GameTickManager>.getInstance();
            if (gameTickManager != null)
            {
                gameTickManager.OnTickUpdate -= updateTick;
                gameTickManager.OnTickUpdate += updateTick;
            }
        }

        private void loadTransientData()
        {
            for (int index = 0; index < clockUnits.Count; index++)
            {
                EClockUnitType unitType  = clockUnits[index].getUnitType();
                int            unitValue = data.getUnitValue(unitType);
                // -1 marks a unit type with no saved attribute, so that unit starts from its
                // minimum instead.
                if (unitValue != -1)
                {
                    clockUnits[index].setValue(unitValue);
                }
                else
                {
                    clockUnits[index].reset();
                }
            }
        }

        public void addClockUnit(ClockUnit _clockUnit)
        {
            clockUnits ??= new List<ClockUnit>();
            clockUnits.Add(_clockUnit);
        }

        public void subscribe(IClockSubscriber _newSubscriber, EClockUnitType _unitType)
        {
            subscribers ??= new Dictionary<EClockUnitType, List<IClockSubscriber>>();

            // A duplicate subscription is warned about and ignored, so a subscriber gets one call
            // per change of its unit.
            if (subscribers.TryGetValue(_unitType, out List<IClockSubscriber> clockUnit))
            {
                if (!clockUnit.Contains(_newSubscriber))
                {
                    clockUnit.Add(_newSubscriber);
                }
                else
                {
                    Debug.LogWarning("[Clock] Try add duplicate " + _unitType + " subscriber: " + _newSubscriber);
                }
            }
            else
            {
                subscribers.Add(_unitType, new List<IClockSubscriber> { _newSubscriber });
            }
        }

        public void unsubscribe(IClockSubscriber _oldSubscriber, EClockUnitType _unitType)
        {
            if (subscribers == null)
            {
                return;
            }

            if (subscribers.TryGetValue(_unitType, out List<IClockSubscriber> clockSubscriber))
            {
                bool _isContain = clockSubscriber.Remove(_oldSubscriber);
                if (!_isContain)
                {
                    Debug.LogWarning("[Clock] Try remove unknown " + _unitType + " subscriber: " + _oldSubscriber);
                }
            }
        }

        private void updateTick()
        {
            if (paused)
            {
                return;
            }

            // The remainder past the interval is dropped. With interval 1, frames summing to 1.03
            // advance one step and restart from 0, and one long frame still advances only one
            // step.
            accumulatedTick += Time.deltaTime;
            if (accumulatedTick >= updateInterval)
            {
                updateClockUnits(0);
                accumulatedTick = 0;
            }
        }

        private void updateClockUnits(int _startIndex)
        {
            bool breakChain = true;
            // The loop ends after the first unit that doesn't overflow. For example, take two
            // units ranging 0–59 with values 59 and 5. The first becomes 60, exceeds its max,
            // resets to 0 and is published. The second becomes 6, stops the chain and is
            // published.
            for (int index = _startIndex; index < clockUnits.Count & breakChain; index++)
            {
                clockUnits[index].add(1);
                // The max is inclusive: a unit wraps only once its value goes past maxRange.
                if (clockUnits[index].getValue() > clockUnits[index].getMaxRange())
                {
                    clockUnits[index].reset();
                }
                else
                {
                    breakChain = false;
                }

                publishUpdateClock(clockUnits[index]);
            }
        }

        public void skipNextUnit(EClockUnitType _unitType)
        {
            int unitIndex = clockUnits.FindIndex(_unit => _unit.getUnitType() == _unitType);
            if (unitIndex == -1)
            {
                return;
            }

            // Every unit below the target is set to its minimum before the target advances,
            // carrying upward as usual.
            for (int index = 0; index < unitIndex; index++)
            {
                clockUnits[index].reset();
            }

            updateClockUnits(unitIndex);
            // The lower units were reset without notification, so they are published now, after
            // the carry.
            for (int index = 0; index < unitIndex; index++)
            {
                publishUpdateClock(clockUnits[index]);
            }
        }

        private void publishUpdateClock(ClockUnit _clockUnit)
        {
            if (subscribers == null)
            {
                return;
            }

            EClockUnitType unitType = _clockUnit.getUnitType();

            if (subscribers.TryGetValue(unitType, out List<IClockSubscriber> clockSubscriber))
            {
                foreach (IClockSubscriber subscriber in clockSubscriber)
                {
                    subscriber.onUpdateClock(unitType, _clockUnit.getValue());
                }
            }
        }

        internal int getUnitValue(EClockUnitType _unitType)
        {
            for (int i = 0; i < clockUnits.Count; i++)
            {
                if (clockUnits[i].getUnitType() == _unitType)
                {
                    return clockUnits[i].getValue();
                }
            }

            // -1 means no unit of that type exists; ClockTransient uses it to skip saving that
            // type.
            return -1;
        }

        public void pause()
        {
            // Only the flag read by updateTick changes; time accumulated so far is kept until
            // resume.
            paused = true;
            OnClockPaused?.Invoke();
        }

        public void resume()
        {
            paused = false;
            OnClockResumed?.Invoke();
        }

        public bool isPaused() => paused;
    }
}
