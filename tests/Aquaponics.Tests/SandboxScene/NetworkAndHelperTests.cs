/*
 * Gathers checks on sandbox helpers. The feedback form reports on the console when its local
 * service cannot be reached. The enemy label faces away from the camera. Batch loaders spread
 * their calls over frames. Daily metrics survive a save and load of a slot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Hydroponic.DailyReport;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Facades;
using QuantumModules.BatchLoads;
using Sandbox.DataRelation.Data;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.SandboxScene
{
    public class NetworkAndHelperTests : SandboxFixture
    {
        [Fact]
        public void TheFeedbackFormSendsToTheLocalServiceAndSaysWhenItIsNotReached()
        {
            bootSandbox();
            TextWriter console = Console.Out;
            StringWriter captured = new StringWriter();
            Console.SetOut(captured);
            try
            {
                // type fills the named input fields; the submit is awaited by polling below rather
                // than completing inside the click.
                run("type nameText Ana");
                run("type emailText ana@example.com");
                run("type contentText Nice sandbox");
                run("click submitButton");
                // Polls at most 40 times, each sleeping 25 ms real time and advancing 0.05 s of
                // game time, so about one real second at most. It stops as soon as a "[Feedback]"
                // line is printed.
                for (int i = 0; i < 40 && !captured.ToString().Contains("[Feedback]"); i++)
                {
                    System.Threading.Thread.Sleep(25);
                    run("wait 0.05");
                }
            }
            finally
            {
                // Restored in finally so a failure cannot leave Console redirected.
                Console.SetOut(console);
            }
            // No service is listening during the test, so the not-sent message is the expected
            // result.
            Assert.Contains("[Feedback] not sent: http://127.0.0.1:5080/feedback", captured.ToString());
        }

        [Fact]
        public void TheEnemyLabelTurnsItsBackToTheCamera()
        {
            hostSandbox();
            run("goto Enemy");
            run("wait 0.1");
            Transform label = GameObject.Find("EnemyLabel").transform;
            Vector3 toCamera = Camera.main.transform.position - label.position;
            // Zeroing y compares only horizontal direction; a dot product of -1 to three decimals
            // means the label faces straight away from the camera.
            toCamera.y = 0f;
            Assert.Equal(-1f, Vector3.Dot(label.forward, toCamera.normalized), 3);
        }

        [Fact]
        public void BatchLoadsRunTenCallsAFrame()
        {
            bootSandbox();
            var frames = new List<int>();
            bool completed = false;
            // 25 calls at ten per frame take three frames, 10 + 10 + 5, so there are three
            // distinct frame numbers and the first holds ten.
            new BasicBatchLoad().load(25, _i => frames.Add(Time.frameCount), () => completed = true);
            var transients = new Dictionary<int, ITransient>();
            for (int i = 0; i < 12; i++)
            {
                transients[i] = Fish.make();
            }
            int loaded = 0;
            // The count of 12 shows each transient is handed over once, whatever the batch size.
            new BatchLoadTransient(5).loadTransients(transients, _t => loaded++);
            run("wait 0.2");
            Assert.True(completed);
            Assert.Equal(3, new HashSet<int>(frames).Count);
            Assert.Equal(10, frames.FindAll(f => f == frames[0]).Count);
            Assert.Equal(12, loaded);
        }

        [Fact]
        public void DailyMetricsComeBackFromTheSaveSlot()
        {
            bootSandbox();
            DailyMetricTransient day = DailyMetricTransient.make();
            day.setDateNumber(3);
            // Values under the same name add up, 120 + 30 = 150, and a name never set reads 0.
            day.addMetric("income", 120f);
            day.addMetric("income", 30f);
            Seed.SaveLoad.save("metrics");
            // Destroying the instances first means the checked values can only come from the slot.
            Transient<DailyMetricTransient>.destroyInstances();
            Seed.SaveLoad.load("metrics");
            DailyMetricTransient loaded = Transient<DailyMetricTransient>.first();
            Assert.Equal(3, loaded.getDateNumber());
            Assert.Equal(150f, loaded.getMetric("income"));
            Assert.Equal(0f, loaded.getMetric("expense"));
        }
    }
}
