/*
 * Drives day and night from the clock's hourly ticks. Every hour, each configured visual is
 * switched on or off by its hour range, and the skybox comes from the active ones. Hour 19 pauses
 * the clock and raises OnDayEnded; hour 7 resumes it and raises OnDayStarted. A debug input skips
 * the clock to the next day.
 */
using Aquaponics.Clock;
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.InputSystem;
using Quantum.Core.Objects;

namespace Aquaponics.DayNight
{
    public class DayNightManager : MonoObject, IClockSubscriber
    {
        private static DayNightManager  __instance;
        
        /// <summary>
        /// Looked up in the scene on first access and cached. OnDestroy clears the cache, so the
        /// next access searches again.
        /// </summary>
        public static DayNightManager getInstance()
        {
            if (__instance == null)
            {
                __instance  = FindObjectOfType<DayNightManager>();
            }

            return __instance;
        }


        private static void initSingleton(DayNightManager _instance)
        {
            if (__instance == null)
            {
                __instance  = _instance;
            }
        }


        private static void removeSingleton()
        {
            __instance  = null;
        }


        public event Action OnDayEnded;
        public event Action OnDayStarted;
        

        [SerializeField]
        private List<DiscreteDayNightVisual>  visualObjects    = new List<DiscreteDayNightVisual>();
        
        private DiscreteDayNightVisual        activeVisual;


        protected override void onStart()
        {
            base.onStart();

            // Both subscriptions made here are removed again in OnDestroy.
            ClockManager.getInstance().subscribe(this, EClockUnitType.Hour);
            InputManager.DebugMode.SkipNextDay.performed    += onSkipNextDay;
        }


        private void OnDestroy()
        {
            ClockManager.getInstance().unsubscribe(this, EClockUnitType.Hour);
            InputManager.DebugMode.SkipNextDay.performed    -= onSkipNextDay;
            
            removeSingleton();
        }


        private void onSkipNextDay(InputAction.CallbackContext _obj)
        {
            ClockManager.getInstance().skipNextUnit(EClockUnitType.Day);
        }


        public void onUpdateClock(EClockUnitType _unitType, int _value)
        {
            if (_unitType == EClockUnitType.Hour)
            {
                // Visuals are updated before the day events fire, so listeners see the new hour's
                // visuals.
                updateVisualByHour(_value);
                
                if (_value == 19)
                {
                    triggerDayEnd();
                }
                else if (_value == 7)
                {
                    triggerDayStart();
                }
            }
        }


        private void updateVisualByHour(int   _hour)
        {
            for (int _i = 0; _i < visualObjects.Count; _i++)
            {
                IDayNightVisual _dnVisual   = visualObjects[_i];

                int     _startTime  = _dnVisual.getStartTime();
                int     _endTime    = _dnVisual.getEndTime();
                
                // Half-open range: a visual with start 7 and end 19 is active for hours 7 to 18
                // and off at 19.
                bool    _isActive   = _startTime <= _hour
                                   && _hour < _endTime;
                
                if (_isActive)
                {
                    Material    _skybox = _dnVisual.getSkyboxMaterial();
                    
                    // If several visuals cover the same hour, the last one in the list that has a
                    // skybox sets it.
                    if (_skybox != null)
                    {
                        RenderSettings.skybox   = _skybox;
                    }
                }
                
                // Objects are toggled for every visual each hour, which turns off those whose
                // range does not contain the hour.
                foreach (GameObject _obj in _dnVisual.getActiveObjects())
                {
                    _obj.SetActive(_isActive);
                }
            }
        }


        private void triggerDayStart()
        {
            ClockManager.getInstance().resume();
            OnDayStarted?.Invoke();
        }


        private void triggerDayEnd()
        {
            ClockManager.getInstance().pause();
            OnDayEnded?.Invoke();
        }
    }
}
