/*
 * Runs whole mixes written against the scripting API and checks the scene and the log afterwards.
 * The tests cover object creation and transforms, physics bodies, mouse, key and axis input, math
 * helpers with events, coroutines and behaviours, and asset loading with its disk cache. Each test
 * adds a mix with TestHost.AddMix and runs it. It then compares the debug lines in TestHost.Log
 * and the GameObjects it finds with values worked out from the script.
 */
using System.IO;
using UnityEngine;
using Xunit;
using ZALVETIX.Common.Scripting;

namespace Tests
{
    /// <summary>Jobs J7-J11: mixes that use the scripting API the way a user writes it.</summary>
    public class ScriptJobTests
    {
        [Fact]
        public void J7_ScriptCreatesFindsCopiesAndChangesSceneObjects()
        {
            TestHost.Run(TestHost.AddMix("j7-objects", @"
function setup() {
  const floor = Primitive.Floor({ size: 2, height: 1 });
  const box = Primitive.cube().setName('Box').setPosition(1, 2, 3).setRotation(0, 90, 0).setScale(2, 2, 2).setColor(1, 0, 0);
  const holder = FenvotecObject.empty().setName('Holder').setPosition(0, 5, 0);
  const ball = Primitive.sphere().setName('Ball').setParent(holder).setLocalPosition(1, 0, 0);
  holder.getChild(0); holder.getChild(0);
  FenvotecObject.copy(box).setName('BoxCopy').move(0, 0, 1);
  FenvotecObject.destroy(Primitive.capsule().setName('Gone'));
  Primitive.cube().setName('Fit').setScale(1, 2, 4).scaleToFit(3, 1.5, 6);
  Primitive.cube().setName('Fill').scaleToFill(1, 2, 3);
  Primitive.cube().setName('Sized').setScale(1, 2, 1).setSize(4);
  const hidden = Primitive.cylinder().setName('Hidden').hide();
  const found = FenvotecObject.find('Box');
  debug(`absent ${FenvotecObject.find('Absent')} found ${found.position.y} red ${box.color.r} ball ${ball.position.x},${ball.position.y} in ${ball.parent.name} ` +
    `turned ${Math.round(box.rotation.y)} visible ${hidden.visible} ${FenvotecObject.empty().visible} floor ${floor.position.y} size ${box.size.x}`);
}"));
            // Ball sits at local (1, 0, 0) under Holder at (0, 5, 0), hence 1,5; a floor of height
            // 1 is expected at y -1, and a fresh empty object reports itself invisible.
            Assert.Contains("absent null found 2 red 1 ball 1,5 in Holder turned 90 visible false false floor -1 size 2", TestHost.Log);
            Assert.Null(TestHost.Find("Gone"));
            // The expected (2, 2, 3) matches a move in the box's own frame: turned 90 degrees
            // about y, its local (0, 0, 1) points along world x; the copy also keeps the red
            // colour.
            Assert.Equal(new Vector3(2, 2, 3), TestHost.Find("BoxCopy").transform.position);
            Assert.Equal(Color.red, TestHost.Find("BoxCopy").GetComponent<Renderer>().material.color);
            // scaleToFit gives a uniform 1.5, the smallest of 3, 1.5 and 6, and does not keep the
            // earlier (1, 2, 4).
            Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), TestHost.Find("Fit").transform.localScale);
            Assert.Equal(new Vector3(1, 2, 3), TestHost.Find("Fill").transform.localScale);
            // setSize(4) scales (1, 2, 1) until its largest side is 4, a factor of 2, so the
            // proportions stay.
            Assert.Equal(new Vector3(2, 4, 2), TestHost.Find("Sized").transform.localScale);
            Assert.False(TestHost.Find("Hidden").GetComponent<Collider>().enabled);
            // The floor's size 2 becomes its scale on every axis.
            Assert.Equal(new Vector3(2, 2, 2), TestHost.Find("floor").transform.localScale);
            // The two getChild calls must not add a second FenvotecObject component to the child.
            Assert.Single(TestHost.Find("Ball").GetComponents<ZALVETIX.Common.Scripting.API.Objects.FenvotecObject>());
        }

        [Fact]
        public void J8_ScriptMovesBodiesWithForcesRaycastsAndGetsCollisions()
        {
            TestHost.Run(TestHost.AddMix("j8-physics", @"
let stopped;
function setup() {
  Primitive.cube().setName('Pushed').setPosition(0, 0, 20).setGravity(false).setMass(2).applyImpulse(4, 0, 0);
  Primitive.cube().setName('Faller').setPosition(10, 0, 20).applyForce(0, 0, 0);
  Primitive.cube().setName('Held').setPosition(20, 0, 20).setKinematic(true).applyForce(100, 0, 0);
  stopped = Primitive.cube().setName('Stopped').setPosition(30, 0, 20).setGravity(false).applyVelocityChange(5, 0, 0);
  Primitive.cube().setName('Slowed').setPosition(40, 0, 20).setGravity(false).setDrag(5).applyAcceleration(0, 0, 100);
  const target = Primitive.cube().setName('Target').setPosition(50, 0, 20).setKinematic(true);
  const zone = Primitive.cube().setName('Zone').setPosition(60, 0, 20).onTrigger(o => debug('zone entered by ' + o.name));
  Primitive.sphere().setName('Ram').setPosition(50, 0, 17).onCollision(o => debug('ram hit ' + o.name)).applyVelocityChange(0, 0, 6);
  Primitive.sphere().setName('Probe').setPosition(60, 0, 17).setGravity(false).applyVelocityChange(0, 0, 6);
  const pad = Primitive.cube().setName('Pad').setPosition(70, 0, 20);
  const hit = Physics.raycast(new Vector(70, 10, 20), Vector.down);
  debug(`ray ${hit.didHitObject} ${hit.hitObject.name}`);
}
let frames = 0;
function update() { if (++frames == 3) stopped.resetForces(); }"));
            TestHost.Frames(60);
            Assert.Contains("ray true Pad", TestHost.Log);
            // An impulse of 4 on mass 2 is a speed change of 2 along x, with gravity off.
            Assert.InRange(TestHost.Find("Pushed").transform.position.x, 1.5f, 2.5f);
            Assert.True(TestHost.Find("Faller").transform.position.y < -1);
            // A kinematic body ignores the applied force and stays at x 20.
            Assert.Equal(20, TestHost.Find("Held").transform.position.x);
            // Stopped got speed 5, but resetForces runs on the third update, so it moves at most
            // half a unit.
            Assert.InRange(TestHost.Find("Stopped").transform.position.x, 30, 30.5f);
            // With drag 5, the acceleration moves Slowed only a little forward: more than 0.05 and
            // less than 1.
            Assert.InRange(TestHost.Find("Slowed").transform.position.z, 20.05f, 21);
            // Ram starts 3 units in front of Target and moves toward it at 6 per unit of time,
            // reporting through onCollision; Probe does the same into Zone's trigger.
            Assert.Contains("ram hit Target", TestHost.Log);
            Assert.Contains("zone entered by Probe", TestHost.Log);
        }

        [Fact]
        public void J9_MouseClicksKeysAndAxesReachTheScriptAndTheCamera()
        {
            TestHost.Run(TestHost.AddMix("j9-input", @"
function onClickDown() { debug('global down'); }
function onClick(hit) { debug('global click on ' + (hit.didHitObject ? hit.hitObject.name : 'nothing')); }
function start() {
  Primitive.cube().setName('Button').setPosition(0, 0, 5)
    .onClickDown(h => debug('down'))
    .onClickHold(h => debug('hold'))
    .onClickUp(h => debug('up'))
    .onClick(h => debug('clicked ' + h.hitObject.name));
  Event.subscribe('_onClickDown', (name, hit) => debug('broadcast ' + name));
  Event.subscribe('_onClick', (name, hit) => debug('broadcast ' + name));
  Event.subscribe('_onClick', () => { throw new Error('listener failed'); });
}
let asked = false;
function update() { if (!asked) { asked = true; debug('space key ' + Input.keyDown('Space')); } }"));
            TestHost.Frames(2);
            // The cursor rests on the Button's near face, which is at 4.5 for a unit cube placed
            // at z 5.
            Assert.Equal(4.5f, TestHost.Find("Cursor").transform.localPosition.z, 3);
            // While script input is off, clicks reach no handler.
            ScriptManager.Instance.ScriptInputHandler.EnableInput(false);
            TestHost.Click(new Vector3(0, 0, 4.5f));
            Assert.False(ScriptRuleTests.Said("global down") || ScriptRuleTests.Said("down"));
            ScriptManager.Instance.ScriptInputHandler.EnableInput(true);
            TestHost.Click(new Vector3(0, 0, 4.5f), 2);
            // The order the handlers run in, from the press to the release; the click broadcast's throwing listener stops none.
            Assert.True(ScriptRuleTests.SaidInOrder("global down", "down", "broadcast _onClickDown", "hold", "global click on Button", "broadcast _onClick", "clicked Button", "up"), TestHost.Log);
            Assert.Contains("An exception occured: Error: listener failed", TestHost.Log);
            // No key is pressed, so keyDown reports false on the first update.
            Assert.True(ScriptRuleTests.Said("space key false"));
            // (3, 3, 5) misses the Button, so the global handler gets a hit without an object.
            TestHost.Click(new Vector3(3, 3, 5));
            Assert.Contains("global click on nothing", TestHost.Log);
            Input.SetAxis("Forward", 1);
            TestHost.Frames(30);
            Input.SetAxis("Forward", 0);
            // Thirty frames of forward input move the camera 1 to 2 units along z, and the cursor
            // stays on the Button's face, now 4.5 less the camera's z away.
            Assert.InRange(Camera.main.transform.position.z, 1f, 2f);
            Assert.Equal(4.5f - Camera.main.transform.position.z, TestHost.Find("Cursor").transform.localPosition.z, 3);
        }

        [Fact]
        public void J10_ScriptMathEventsCoroutinesAndBehaviours()
        {
            TestHost.Run(TestHost.AddMix("j10-math", @"
function setup() {
  const v = Vector.add(new Vector(1, 2, 3), Vector.multiply(Vector.up, 2));
  const c = Vector.cross(Vector.right, Vector.up);
  const mix = Color.lerp(Color.red, Color.blue, 0.5);
  const r = Random.range(2, 3), p = Random.insideCircle(2);
  debug(`math ${v.x},${v.y},${v.z} cross ${c.z} color ${mix.r},${mix.b},${Color.fromRGB(0, 1, 0).a} random ${r >= 2 && r <= 3} ${p.y === 0 && p.magnitude <= 2}`);
  Event.subscribe('ping', (name, payload) => debug(`got ${name} ${payload.n}`));
  Event.broadcast('ping', { n: 7 });
  let n = 0;
  Coroutine.start(() => { n++; debug('tick ' + n); return n < 3; });
  Behaviour.register('Spin', speed => {
    let target;
    return { speed, init() { debug('init ' + speed); }, addObject(o) { target = o; }, update(args) { target.rotate(0, this.speed * args.deltaTime, 0); } };
  });
  Primitive.cube().setName('Spinner').addBehaviour('Spin', 60);
  Primitive.cube().setName('Tagged').addBehaviour({ tag: 'own', addObject(o) { debug(`${this.tag} tag on ${o.name}`); } });
  new MxBehaviour({ init() { debug('mx init'); } });
}"));
            TestHost.Frames(30);
            var log = TestHost.Log;
            // (1, 2, 3) plus up times 2 is (1, 4, 3); right cross up has z 1; halfway from red to
            // blue is 0.5 red and 0.5 blue; fromRGB leaves alpha at 1.
            Assert.Contains("math 1,4,3 cross 1 color 0.5,0.5,1 random true true", log);
            Assert.Contains("got ping 7", log);
            // The coroutine runs again while its function returns true: ticks 1 and 2 return true,
            // tick 3 returns false, so there is no tick 4.
            Assert.Contains("tick 3", log);
            Assert.DoesNotContain("tick 4", log);
            Assert.Contains("init 60", log);
            Assert.Contains("mx init", log);
            Assert.Contains("own tag on Tagged", log);
            // Spin turns by 60 times deltaTime each update; 25 to 35 degrees fits about half a
            // second of updates.
            Assert.InRange(TestHost.Find("Spinner").transform.eulerAngles.y, 25f, 35f);
        }

        [Fact]
        public void J11_ScriptLoadsAssetsOnceIntoTheCacheAndCreatesObjects()
        {
            string id = TestHost.AddMix("j11-assets", @"
const base = '" + TestHost.Url + @"/api/mixes/files/j11-assets/';
let again = false;
function setup() {
  Asset.load(base + 'tile.png', 'tile', (url, name) => debug('loaded ' + name));
  Asset.load(base + 'beep.wav', 'beep');
  debug(`loading ${Asset.loadingCount} loaded ${Asset.loadedCount}`);
}
function start() {
  debug(`ready: loading ${Asset.loadingCount} loaded ${Asset.loadedCount}`);
  Asset.create('tile', 'Tile').setPosition(0, 1, 5);
  Asset.create('beep', 'Beep');
}
function update() {
  if (!again) { again = true; Asset.load(base + 'missing.png', 'missing'); Asset.load(base + 'tile.png', 'tile2', () => { Asset.create('tile2', 'Tile2'); debug('cached ' + Asset.loadedCount); }); }
}");
            foreach (var file in new[] { "tile.png", "beep.wav" })
            {
                File.Copy(Path.Combine(TestHost.PlatformData, "assets", file), Path.Combine(TestHost.PlatformData, id, file));
            }
            TestHost.Run(id);
            // tile.png is removed from the server after the first load, so loading the same URL
            // again as tile2 can only succeed from the cache.
            File.Delete(Path.Combine(TestHost.PlatformData, id, "tile.png"));
            TestHost.RunUntil(() => TestHost.Log.Contains("cached 3") && TestHost.Log.Contains("missing.png failed"), "the second load and the missing one");
            TestHost.Frames(2);
            Assert.DoesNotContain("Exception", TestHost.Log);
            // Both loads are still pending right after the two calls in setup, and start runs only
            // once both are loaded.
            Assert.Contains("loading 2 loaded 0", TestHost.Log);
            Assert.Contains("ready: loading 0 loaded 2", TestHost.Log);
            Assert.Equal(4, TestHost.Find("Tile").GetComponent<Renderer>().material.mainTexture.width);
            Assert.Equal(4, TestHost.Find("Tile2").GetComponent<Renderer>().material.mainTexture.width);
            Assert.NotNull(TestHost.Find("Beep").GetComponent<AudioSource>().clip);
            // One cache file for each fetched URL, tile.png and beep.wav; the failed missing.png
            // and the repeated tile.png add none.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(TestHost.DataPath, "Persistent", "Cache")).Length);
        }
    }
}
