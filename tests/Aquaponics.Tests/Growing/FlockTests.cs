/*
 * Checks two kinds of motion: the flock of fry stocked into the growbed's tank, and a single
 * object flown along a curve by ObjectCurveMover.
 */
using System.Linq;
using Aquaponics.CurveMover;
using Aquaponics.FishFlock;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Growing
{
    public class FlockTests : GrowingFixture
    {
        /// <summary>Stocked fry swim as a flock, each unit moving inside the tank's swim limits.</summary>
        [Fact]
        public void StockedFrySwimInsideTheTank()
        {
            startWithGrowbed();
            buy(_fryBoxes: 1);
            take("FryBox(Clone)");
            clickAt("FishTank");
            FlockManager flock = growbed.GetComponentInChildren<FlockManager>();
            Assert.Equal(6, flock.AllUnit.Count);
            // The positions are captured in AllUnit order, so the index in the later Select
            // compares each unit with its own earlier place.
            Vector3[] before = flock.AllUnit.Select(u => u.transform.position).ToArray();
            run("wait 1");
            // At least one unit must have moved more than 0.05 in one second.
            Assert.Contains(flock.AllUnit.Select((u, i) => Vector3.Distance(u.transform.position, before[i])), d => d > 0.05f);
            run("wait 3");
            // After three more seconds, every unit must be within 1.5 of the flock manager's
            // position.
            Assert.All(flock.AllUnit, u => Assert.True(Vector3.Distance(u.transform.position, flock.transform.position) < 1.5f));
        }

        /// <summary>A curve flight rises over its path and lands on its target, then calls back.</summary>
        [Fact]
        public void ACurveFlightArcsToItsTargetThenCallsBack()
        {
            startNewGame();
            Transform item = new GameObject("Flying").transform;
            bool landed = false;
            // A new GameObject starts at the origin, so the peak height starts at 0.
            float highest = 0f;
            ObjectCurveMover.curveMovement(item, new Vector3(2f, 0f, 0f), 0.5f, 1f, () => landed = true);
            // Samples the height twenty times, about 0.6 seconds in all, and keeps the highest
            // value.
            for (int i = 0; i < 20; i++)
            {
                run("wait 0.03");
                highest = Mathf.Max(highest, item.position.y);
            }
            Assert.True(landed);
            // Both the start and the target are at y 0, so a peak above 0.5 shows that the path
            // arced upward.
            Assert.True(highest > 0.5f);
            Assert.True(Vector3.Distance(new Vector3(2f, 0f, 0f), item.position) < 0.001f);
        }
    }
}
