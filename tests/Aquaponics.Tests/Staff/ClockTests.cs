/*
 * Checks the game clock in a new game, which StaffFixture starts with the store open and the clock
 * at one minute per second. The first test counts game ticks over one second and then follows the
 * minutes into hours up to 19:00. There the clock pauses and the lamps replace the sun. The second
 * test skips to the next day from that pause.
 */
using Aquaponics.Clock;
using Aquaponics.GameTick;
using Quantum.Core.Common;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Staff
{
    public class ClockTests : StaffFixture
    {
        /// <summary>A minute a frame, so a day runs in 24 s of the loop.</summary>
        private void fastClock()
        {
            // The waits of 23 and 25 s below depend on this fastest setting to reach 19:00.
            ClockManager.getInstance().setUpdateInterval(0f);
        }

        private static GameObject visual(string _name)
        {
            return GameObject.Find("Gameplay").transform.Find(_name).gameObject;
        }

        [Fact]
        public void MinutesCarryIntoHoursAndTheDayEndsAtSevenPmWithTheNightVisuals()
        {
            startNewGame();
            int ticks = 0;
            DDOLSingleton<GameTickManager>.getInstance().OnTickUpdate += () => ticks++;
            string opened = text("clock_txt");
            run("wait 1");
            // About 30 ticks a second; the range allows one either way for frame timing.
            Assert.InRange(ticks, 29, 31);
            // Substring(3) takes the minutes after "HH:", so "07:05" must become "07:06" after one
            // second at the default rate.
            Assert.Equal(int.Parse(opened.Substring(3)) + 1, int.Parse(text("clock_txt").Substring(3)));
            Assert.True(visual("Sun").activeSelf);

            fastClock();
            run("wait 2");
            // Two seconds at a minute a frame carry the clock into the 8 o'clock hour.
            Assert.StartsWith("08:", text("clock_txt"));
            run("wait 23");
            // 19:00 pauses the clock: the day is over, the lamps are on.
            Assert.Equal("19:00", text("clock_txt"));
            Assert.True(ClockManager.getInstance().isPaused());
            Assert.False(visual("Sun").activeSelf);
            Assert.True(visual("Lamps").activeSelf);
            run("wait 1");
            // Once paused, the clock stays at 19:00 while the game keeps running.
            Assert.Equal("19:00", text("clock_txt"));
        }

        [Fact]
        public void SkipNextDayResetsTheHoursToSevenAndResumesTheClock()
        {
            startNewGame();
            fastClock();
            run("wait 25");
            Assert.True(ClockManager.getInstance().isPaused());

            run("action DebugMode/SkipNextDay");
            Assert.StartsWith("Day 2", text("day_txt"));
            // The new day starts at 07:00, and one minute has already passed when it is read.
            Assert.Equal("07:01", text("clock_txt"));
            Assert.False(ClockManager.getInstance().isPaused());
            Assert.True(visual("Sun").activeSelf);
            run("wait 0.5");
            // The fast interval survives the skip: half a second later the clock is 16 minutes on.
            Assert.Equal("07:17", text("clock_txt"));
        }
    }
}
