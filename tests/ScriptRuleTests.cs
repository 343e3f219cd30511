/*
 * Checks the rules the scripting layer keeps by running small mixes and reading TestHost.Log line
 * by line. It covers argument checks and overload matching, the accepted forms of vector and
 * colour arguments, the setup, start and update lifecycle with behaviours, event subscriptions,
 * and which click listener gets a click. Said and SaidInOrder are the line helpers the job tests
 * also use.
 */
using System.Linq;
using Assets._Project.Scripts.Common.Scripting.Utility;
using Jint.Native;
using UnityEngine;
using Xunit;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.UI.PortableMenu;

namespace Tests
{
    /// <summary>The rules the script jobs rest on, seen through running mixes.</summary>
    public class ScriptRuleTests
    {
        /// <summary>
        /// Carriage returns are dropped so that splitting on newline yields whole lines.
        /// </summary>
        private static string Lines => TestHost.Log.Replace("\r", "");

        /// <summary>
        /// Matches a whole line exactly, never a part of one.
        /// </summary>
        internal static bool Said(string line) => Lines.Split('\n').Contains(line);

        // Each line was first said in this order.
        internal static bool SaidInOrder(params string[] lines) => Lines.Split('\n').Where(lines.Contains).Distinct().SequenceEqual(lines);

        [Fact]
        public void ParameterValidationAndOverloadMatchingReportBadCallsToTheScript()
        {
            TestHost.Run(TestHost.AddMix("rule-params", @"
function start() {
  for (const call of [() => Asset.create(), () => Asset.create(5), () => Asset.create('a', 6)]) {
    try { call(); } catch (e) { debug('error: ' + e.message); }
  }
}"));
            // Each bad call throws into the script, whose catch logs the message: no argument
            // breaks the count, while 5 and 6 have the wrong type for parameters 0 and 1.
            Assert.Contains("error: Function Asset.create should have between 1 and 2 arguments.", Lines);
            Assert.Contains("error: Function Asset.create parameter 0 (assetName) should be a String", Lines);
            Assert.Contains("error: Function Asset.create parameter 1 (instanceName) should be a String", Lines);
            var engine = ScriptManager.Instance.Engine;
            var matcher = new OverloadMatcher(new JsValue[] { 1, "a", JsValue.FromObject(engine, new ZALVETIX.Common.Scripting.API.Objects.Vector(1, 2, 3)) });
            // Extra trailing arguments still match a shorter signature; too few arguments, a
            // Vector where a Color is asked, or null where a number is asked give null.
            Assert.Equal(new object[] { 1.0, "a" }, matcher.Match<float, float>());
            Assert.Null(matcher.Match<float, float, ZALVETIX.Common.Scripting.API.Objects.Color>());
            Assert.Null(new OverloadMatcher(new JsValue[] { 1 }).Match<float, float>());
            Assert.Null(new OverloadMatcher(new JsValue[] { JsValue.Null }).Match<float>());
        }

        [Fact]
        public void VectorAndColorArgumentsAcceptTheirFormsAndRejectOthers()
        {
            TestHost.Run(TestHost.AddMix("rule-forms", @"
function start() {
  const box = Primitive.cube();
  const at = [box.setPosition(1, 2, 3).position, box.setPosition(new Vector(4, 5, 6)).position, box.setPosition().position];
  const cs = [box.setColor(1, 0.5, 0, 0.25).color, box.setColor(0, 1, 0).color, box.setColor(Color.red).color];
  debug(`at ${at.map(v => v.x).join()} colors ${cs.map(c => c.g + '/' + c.a).join()}`);
  try { box.setPosition(Color.red); } catch (e) { debug('vector error: ' + e.message); }
  try { box.setColor(Vector.up); } catch (e) { debug('color error: ' + e.message); }
}"));
            // Each position and colour is read right after its set call; no arguments give x 0,
            // and a colour given without alpha gets 1.
            Assert.Contains("at 1,4,0 colors 0.5/0.25,1/1,0/1", Lines);
            // A Color where a Vector is wanted, or the reverse, is rejected with the constructor's
            // message.
            Assert.Contains("vector error: Invalid parameters: class Vector Constructor", Lines);
            Assert.Contains("color error: Invalid parameters: class Color Constructor", Lines);
        }

        [Fact]
        public void LifecycleRunsSetupAndStartOnceUpdateEachFrameAndBehavioursUntilDestroyed()
        {
            TestHost.Run(TestHost.AddMix("rule-old", "function update() { debug('old update'); }"));
            // Running rule-life replaces rule-old, whose update must never log.
            TestHost.Run(TestHost.AddMix("rule-life", @"
let updates = 0, ticks = 0, b;
function setup() {
  debug('setup ran');
  Behaviour.register('Count', () => ({ init() { debug('count init'); }, update() { ticks++; } }));
  b = Behaviour.create('Count');
}
function start() { debug('start ran'); }
function update() { updates++; if (updates == 5) { Behaviour.destroy(b); debug(`at five: ${ticks}`); } if (updates == 10) debug(`at ten: ${ticks}`); }"));
            TestHost.Frames(12);
            Assert.Single(Lines.Split('\n'), l => l == "setup ran");
            Assert.Single(Lines.Split('\n'), l => l == "start ran");
            Assert.Contains("count init", Lines);
            // The behaviour counted 3 updates by the script's fifth and none after
            // Behaviour.destroy, so the tenth still reports 3.
            Assert.Contains("at five: 3", Lines);
            Assert.Contains("at ten: 3", Lines);
            Assert.DoesNotContain("old update", Lines);
        }

        [Fact]
        public void EventsReachEachSubscriptionOfTheirNameUntilUnsubscribed()
        {
            TestHost.Run(TestHost.AddMix("rule-events", @"
function start() {
  const heard = (name, payload) => debug(`heard ${name} ${payload}`);
  Event.subscribe('a', heard);
  Event.subscribe('a', heard);
  Event.subscribe('b', (name, payload) => debug(`b got ${payload.x}`));
  Event.broadcast('a', 1);
  Event.unsubscribe('a', heard);
  Event.broadcast('a', 2);
  Event.unsubscribe('a', heard);
  Event.broadcast('a', 3);
  Event.broadcast('b', { x: 'yes' });
  Event.broadcast('none', 4);
  const once = () => { debug('once'); Event.unsubscribe('c', once); };
  Event.subscribe('c', once);
  Event.subscribe('c', heard);
  Event.broadcast('c', 5);
  Event.broadcast('c', 6);
}"));
            // The same function subscribed twice is called twice; each unsubscribe removes one of
            // the two, so a 2 is heard once and a 3 not at all.
            Assert.Equal(2, Lines.Split('\n').Count(l => l == "heard a 1"));
            Assert.Single(Lines.Split('\n'), l => l == "heard a 2");
            Assert.DoesNotContain("heard a 3", Lines);
            // Broadcasting none, which nobody subscribed to, must not stop the script before the c
            // events.
            Assert.Contains("b got yes", Lines);
            // A listener that unsubscribes itself while the message is broadcast leaves the others called.
            Assert.Single(Lines.Split('\n'), l => l == "once");
            Assert.True(Said("heard c 5") && Said("heard c 6"), Lines);
        }

        [Fact]
        public void GestureManagerGivesClicksToTheFirstListenerThatTakesThem()
        {
            TestHost.Run(TestHost.AddMix("rule-gestures", @"
function start() { Primitive.cube().setName('Target').setPosition(0, 0, 5).onClick(() => debug('script click')); }"));
            // A menu item takes only the clicks on its own object.
            var passer = new GameObject("Other").AddComponent<PortableMenuItem>();
            // The clicked point lies on Target, so only this item takes the click.
            var taker = TestHost.Find("Target").AddComponent<PortableMenuItem>();
            int passed = 0, taken = 0;
            passer.ActionPerformed += (s, e) => passed++;
            taker.ActionPerformed += (s, e) => taken++;
            var gestures = ScriptManager.Instance.Gestures;
            gestures.AddGameObjectClickListener(passer);
            gestures.AddGameObjectClickListener(taker);
            TestHost.Click(new Vector3(0, 0, 5));
            // The taker consumes the click, so the script's onClick for Target does not run.
            Assert.Equal((0, 1), (passed, taken));
            Assert.False(Said("script click"));
            gestures.RemoveGameObjectClickListener(taker);
            TestHost.Click(new Vector3(0, 0, 5));
            // With the taker removed, the click falls through to the script and neither counter
            // moves.
            Assert.Equal((0, 1), (passed, taken));
            Assert.True(Said("script click"));
        }
    }
}
