/*
 * Displays the in-game day number and time of day on the HUD. In onStart it subscribes to the
 * clock manager for minute, hour and day updates. It caches each value as it arrives and redraws
 * both texts on every clock update and every language change. OnDestroy removes the same three
 * clock subscriptions and the language subscription.
 */
using System.Globalization;
using Aquaponics.Clock;
using Quantum.Core.Common;
using Quantum.Core.View;
using TMPro;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using UnityEngine;

namespace HUD
{
    public class HUDClockView : CanvasView, IClockSubscriber, ILangSubscriber
    {
        [SerializeField] private TextMeshProUGUI day_txt;
        [SerializeField] private TextMeshProUGUI clock_txt;

        /// <summary>
        /// These hold the last values pushed by the clock; all start at zero, so before any update
        /// the texts show day 0 and "00:00".
        /// </summary>
        private int minute;
        private int hour;
        private int day;

        protected override void onAwake()
        {
            base.onAwake();
            Seed.Lang.subscribe(this);
        }

        protected override void onStart()
        {
            base.onStart();
            ClockManager.getInstance().subscribe(this, EClockUnitType.Minute);
            ClockManager.getInstance().subscribe(this, EClockUnitType.Hour);
            ClockManager.getInstance().subscribe(this, EClockUnitType.Day);
            refreshTranslatedTexts();
        }

        private void OnDestroy()
        {
            ClockManager.getInstance().unsubscribe(this, EClockUnitType.Minute);
            ClockManager.getInstance().unsubscribe(this, EClockUnitType.Hour);
            ClockManager.getInstance().unsubscribe(this, EClockUnitType.Day);
            Seed.Lang.unsubscribe(this);
        }

        public void onUpdateClock(EClockUnitType _unitType, int _value)
        {
            switch (_unitType)
            {
                case EClockUnitType.Minute:
                    minute = _value;
                    break;
                case EClockUnitType.Hour:
                    hour = _value;
                    break;
                case EClockUnitType.Day:
                    day = _value;
                    break;
            }
            // The texts are redrawn even for a unit type not matched above, in which case the
            // cached fields are unchanged.
            refreshTranslatedTexts();
        }

        private void updateText()
        {
            // The day number uses invariant grouping and is inserted after translation, so day
            // 1234 renders as "1,234" whatever the player's locale.
            var strDay = "Day {NUM}".translate().Replace("{NUM}", day.ToString("n0", CultureInfo.InvariantCulture));
            // Each part is padded to two digits, so hour 7 and minute 5 give "07:05".
            var str = string.Format("{0:00}:{1:00}", hour, minute);
            day_txt.SetText(strDay);
            clock_txt.SetText(str);
        }

        public void refreshTranslatedTexts()
        {
            updateText();
        }
    }
}
