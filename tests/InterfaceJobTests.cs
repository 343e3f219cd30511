/*
 * Runs mixes whose scripts drive the in-script menus, script UI, web requests, live data and the
 * transform box, then checks the scene objects and the debug log they produce. Helpers find the
 * custom menu's shown buttons by key and read their labels, and simulate a mouse drag one frame
 * per step. Some tests also call the menus from C# or run script text directly on the engine
 * between frames.
 */
using System.Linq;
using Assets._Project.Scripts.Common.UI.InScriptMenu;
using Assets._Project.Scripts.Desktop.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZALVETIX.Common.Collections;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.GameObjects.Factories;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.UI.PortableMenu;
using ZALVETIX.Desktop.UI;

namespace Tests
{
    /// <summary>Jobs J12-J15 (in-script menus and UI, web, live data, transform box), each through a mix.</summary>
    public class InterfaceJobTests
    {
        /// <summary>
        /// Searches inactive children too, then keeps buttons whose own flag is on. Free slots drop
        /// out, while buttons of a hidden menu still count.
        /// </summary>
        private static Button[] Buttons() =>
            Object.FindObjectOfType<DesktopCustomMenu>().GetComponentsInChildren<Button>(true).Where(b => b.gameObject.activeSelf).ToArray();

        /// <summary>
        /// Matches the key against the button's GameObject name; gives null when no shown button
        /// has it.
        /// </summary>
        private static Button Button(string key) => Buttons().FirstOrDefault(b => b.gameObject.name == key);

        private static string Label(Button b) => b.GetComponentInChildren<Text>().text;

        // Presses the mouse on a world point, moves it by (dx, dy) pixels over several frames, runs midway, releases.
        private static void Drag(Vector3 world, float dx, float dy, System.Action midway = null)
        {
            // Converts the world point to screen pixels and rests the mouse there for one frame
            // before pressing.
            Vector3 p = Camera.main.WorldToScreenPoint(world);
            UnityEngine.Input.SetMousePosition(p);
            TestHost.Frames(1);
            UnityEngine.Input.SetMouseButton(0, true);
            // Eleven steps, one frame each, from no offset at i = 0 to the full (dx, dy) at i =
            // 10.
            for (int i = 0; i <= 10; i++)
            {
                UnityEngine.Input.SetMousePosition(p + new Vector3(dx, dy, 0) * i / 10f);
                TestHost.Frames(1);
            }
            // Runs while the button is still held, before the release and the two settling frames.
            midway?.Invoke();
            UnityEngine.Input.SetMouseButton(0, false);
            TestHost.Frames(2);
        }

        [Fact]
        public void J12_ScriptMenuButtonsShowTextColoursIconsAndRunTheirActions()
        {
            // Icons load by URL. In the script, x and y are added and then cleared before a, b and
            // c. The label text is changed once, and a portable UI gets one item, Go, that runs
            // go().
            TestHost.Run(TestHost.AddMix("j12", @"
let ui;
function setup(args) {}
function start(args) {
  Menu.menu.add('x').icon('__PLATFORM__/api/mixes/files/shapes/thumb.png'); Menu.menu.add('y'); Menu.menu.clear();
  Menu.menu.add('a').text('Alpha').color(new Color(1, 0, 0)).textColor(new Color(0, 1, 0)).action(() => debug('menu ' + 1));
  Menu.menu.setMenuItem([{ key: 'b', text: 'Beta', icon: '__PLATFORM__/api/mixes/files/shapes/thumb.png',
    action: () => { Menu.menu.remove('a'); Menu.menu.hide(); } }]);
  Menu.menu.add('c').text('Gamma').icon('__PLATFORM__/api/mixes/files/shapes/thumb.png');
  const label = UI.text('hello');
  UI.changeText(label, 'world');
  ui = UI.newUI().setPosition(0, 0, 2);
  UI.newUIItem(ui, null, 'Go', 'go');
  UI.maximize(ui);
}
function go() { debug('ui ' + 2); UI.minimize(ui); }
function update(args) {}"));
            // The null-conditional lets the wait go on while b or c has no button yet.
            TestHost.RunUntil(() => new[] { "b", "c" }.All(k => Button(k)?.transform.Find("Image").GetComponent<RawImage>().texture != null), "the icons");
            Assert.True(Button("c").transform.Find("Image").GetComponent<RawImage>().enabled);
            Button a = Button("a");
            // The icon load started for 'x' ends after 'a' took its slot.
            Assert.False(a.transform.Find("Image").GetComponent<RawImage>().enabled);
            Assert.Equal(("Alpha", "Beta"), (Label(a), Label(Button("b"))));
            Assert.Equal(new Color(1, 0, 0), a.GetComponent<Image>().color);
            Assert.Equal(new Color(0, 1, 0), a.GetComponentInChildren<Text>().color);
            // Invoking the click runs a's script action, which logs menu 1.
            a.onClick.Invoke();
            Assert.Contains("menu 1", TestHost.Log);
            Assert.Contains(Object.FindObjectsOfType<TextMeshPro>(), t => t.text == "world");
            var go = Object.FindObjectsOfType<PortableMenuItem>().Single(i => i.GetCommand() == "Go");
            Assert.True(go.gameObject.activeInHierarchy);
            // Clicking Go runs go(), which logs and minimizes the UI, so the item ends inactive.
            TestHost.Click(go.transform.position);
            Assert.Contains("ui 2", TestHost.Log);
            Assert.False(go.gameObject.activeSelf);
            // b's action removes a and hides the menu, leaving b and c in order.
            Button("b").onClick.Invoke();
            Assert.Equal(new[] { "b", "c" }, Buttons().Select(b => b.gameObject.name));
            Assert.False(Object.FindObjectOfType<DesktopCustomMenu>().IsVisible());
            // While hidden: a change by key outlives the rebuild, a raw action runs, added items take free slots.
            bool raw = false;
            var menu = Object.FindObjectOfType<DesktopCustomMenu>();
            menu.AddText("c", "Gamma 2");
            // A raw action is a C# delegate called directly, with no script function behind it.
            menu.AddMenuItem(new ScriptMenuItem("r", null, null, "Raw", null, null) { rawAction = () => raw = true });
            ScriptManager.Instance.Engine.Execute("Menu.menu.add('s').text('Sigma'); Menu.menu.show();");
            // The rebuild keeps b and c in place and puts r and s in the next free slots.
            Assert.Equal(new[] { "b", "c", "r", "s" }, Buttons().Select(b => b.gameObject.name));
            Assert.Equal(("Gamma 2", "Sigma"), (Label(Button("c")), Label(Button("s"))));
            Button("r").onClick.Invoke();
            Assert.True(raw);
        }

        /// <summary>
        /// Ten items exceed the eight shown slots. Clicking k7 removes k0 and brings k8 into view,
        /// and clicking k8 clears the menu.
        /// </summary>
        [Fact]
        public void CustomMenuPagesBeyondEightItemsAndRemovalBringsTheNextIn()
        {
            TestHost.Run(TestHost.AddMix("j12paging", @"
function setup(args) {}
function start(args) {
  for (let i = 0; i < 10; i++) Menu.menu.add('k' + i).text('T' + i).action(() => {
    debug('page ' + i);
    if (i == 7) Menu.menu.remove('k0');
    if (i == 8) Menu.menu.clear();
  });
}
function update(args) {}"));
            TestHost.Frames(2);
            Assert.Equal(Enumerable.Range(0, 8).Select(i => "k" + i), Buttons().Select(b => b.gameObject.name));
            Assert.Equal("T7", Label(Button("k7")));
            Button("k7").onClick.Invoke();
            Assert.Contains("page 7", TestHost.Log);
            // After k0's removal the shown window is k1 to k8.
            Assert.Equal(Enumerable.Range(1, 8).Select(i => "k" + i), Buttons().Select(b => b.gameObject.name));
            Button("k8").onClick.Invoke();
            Assert.Contains("page 8", TestHost.Log);
            Assert.Empty(Buttons());
        }

        /// <summary>
        /// Adds twelve mixes to the five shown, seventeen in all, which must take two rows. It then
        /// builds a VR menu of five item slots 0.3 apart at z 2, from x -0.6 to 0.6, and routes the
        /// script menu to it.
        /// </summary>
        [Fact]
        public void VRMenuKeepsOneSlotAndOneActionPerItemThroughRemovesAndMixMenuRowsHoldSixteen()
        {
            TestHost.Start("demo-key");
            TestHost.RunUntil(() => Object.FindObjectsOfType<DesktopMixMenuItem>().Length == 5, "five menu items");
            var mixMenu = Object.FindObjectOfType<DesktopMixMenu>();
            var mix = Object.FindObjectOfType<DesktopMixMenuItem>().GetMix();
            for (int i = 5; i < 17; i++) mixMenu.AddMix(mix);
            Assert.Equal(2, mixMenu.GetComponent<ObjectCollection>().Rows);
            TestHost.Run(TestHost.AddMix("vr-menu", "function update(args) {}"));
            var factory = Object.FindObjectOfType<Zenject.SceneContext>().Container.Resolve<PortableMenuItemFactory>();
            var vr = new GameObject("VRMenu").AddComponent<VRCustomMenu>();
            vr.VRMenu = vr.gameObject;
            vr.menuItemObjects = Enumerable.Range(0, 5).Select(i => factory.Create().GetComponent<PortableMenuItem>()).ToArray();
            for (int i = 0; i < 5; i++) vr.menuItemObjects[i].transform.position = new Vector3(i * 0.3f - 0.6f, 0, 2);
            ScriptManager.Instance.InScriptMenu = vr;
            TestHost.Frames(1);
            ScriptManager.Instance.Engine.Execute("Menu.menu.add('a').text('Alpha').action(() => debug('alpha ran')); Menu.menu.add('b').text('Beta').action(() => debug('beta ran'));");
            // Joins the commands of the first four slots, with an empty entry for each free slot.
            string Slots() => string.Join(",", vr.menuItemObjects.Take(4).Select(s => s.GetCommand()));
            // Counts log lines equal to key plus " ran", with carriage returns removed so each
            // line matches exactly.
            int Ran(string key) => TestHost.Log.Replace("\r", "").Split('\n').Count(l => l == key + " ran");
            Assert.Equal("Alpha,Beta,,", Slots());
            TestHost.Click(vr.menuItemObjects[0].transform.position);
            Assert.Equal(1, Ran("alpha"));
            // Removing an unknown key must change no slot.
            ScriptManager.Instance.Engine.Execute("Menu.menu.remove('nobody')");
            Assert.Equal("Alpha,Beta,,", Slots());
            TestHost.Click(vr.menuItemObjects[1].transform.position);
            Assert.Equal(1, Ran("beta"));
            ScriptManager.Instance.Engine.Execute("Menu.menu.remove('a')");
            // Removing a moves Beta into slot 0.
            Assert.Equal("Beta,,,", Slots());
            TestHost.Click(vr.menuItemObjects[0].transform.position);
            TestHost.Click(vr.menuItemObjects[1].transform.position);
            // Slot 0 now runs beta and the free slot 1 runs nothing, so alpha stays at 1 and beta
            // reaches 2.
            Assert.Equal((1, 2), (Ran("alpha"), Ran("beta")));
        }

        [Fact]
        public void J13_WebRequestsReachThePlatformAndCallBackWithTheResponse()
        {
            // Sends three requests: a GET for the demo settings, a POST with a JSON body, and a
            // GET for a file that does not exist.
            TestHost.Run(TestHost.AddMix("j13", @"
const base = '__PLATFORM__';
function setup(args) {}
function start(args) {
  Web.request(base).get().endpoint('api/demo/settings').exec(r =>
    debug(`GET ${r.statusCode} ${r.body.vrMixId} ${r.content.includes('vrMiniDevsMixId')}`));
  Web.request(base).post().endpoint('api/debug').addJsonBody({ note: 'j13-posted' }).exec(r => debug(`POST ${r.statusCode}`));
  Web.request().get().endpoint(base + '/api/mixes/files/j13/none.txt').exec(r => debug(`MISS ${r.statusCode}`));
}
function update(args) {}"));
            // Waits on the first digit of each status code so the wait ends on any response; the
            // exact codes are checked afterwards.
            TestHost.RunUntil(() => TestHost.Log.Contains("POST 2") && TestHost.Log.Contains("MISS 4") && TestHost.Log.Contains("GET 2"), "three responses");
            Assert.Contains("GET 200 shapes true", TestHost.Log);
            Assert.Contains("POST 200", TestHost.Log);
            Assert.Contains("MISS 404", TestHost.Log);
            // Confirms the platform received the posted body.
            Assert.True(TestHost.WasPosted("/api/debug", "j13-posted"));
        }

        [Fact]
        public void J14_TwoLiveDataConnectionsInOneGroupExchangeValues()
        {
            // Two connections join the same group. Thirty update frames after both are connected,
            // a sends an object to the whole group and b sends 5 to the others only.
            TestHost.Run(TestHost.AddMix("j14", @"
let a, b, frames = 0;
function setup(args) {}
function start(args) {
  a = LiveData.connect().joinGroup('room').onReceiveData((g, d) => debug(`A got ${g} ${JSON.stringify(d)}`));
  b = LiveData.connect().joinGroup('room').onReceiveData((g, d) => debug(`B got ${g} ${JSON.stringify(d)}`));
}
function update(args) {
  if (a.isConnected && b.isConnected && ++frames == 30) {
    a.sendData('room', { n: 7, who: 'a' });
    b.sendDataToOthers('room', 5);
  }
}"));
            // Waits with a larger limit for the hub round trip.
            TestHost.RunUntil(() => TestHost.Log.Contains("B got room {") && TestHost.Log.Contains("A got room 5"), "the values through the hub", 30000);
            // Gives a late B got room 5 thirty frames to show up before the check that it never
            // does.
            TestHost.Frames(30);
            Assert.Contains("A got room {\"n\":7,\"who\":\"a\"}", TestHost.Log);
            Assert.Contains("B got room {\"n\":7,\"who\":\"a\"}", TestHost.Log);
            Assert.DoesNotContain("B got room 5", TestHost.Log);
            // The restart ends the scene, and both connections close with it.
            ScriptManager.Instance.ResetDataAndReloadApp();
            // Three pieces after the split means Hub Closed appears exactly twice, once per
            // connection.
            TestHost.RunUntil(() => TestHost.Log.Split("Hub Closed").Length == 3, "both connections closed");
        }

        [Fact]
        public void J15_TransformBoxFitsTheObjectAndItsHandlesMoveRotateScaleAndClose()
        {
            // A 1.5 by 1 by 1 cube at z 4 gets a transform box whose close callback logs the
            // object's name.
            TestHost.Run(TestHost.AddMix("j15", @"
function setup(args) {}
function start(args) {
  Primitive.cube().setName('Boxed').setPosition(0, 0, 4).setScale(1.5, 1, 1).enableTransformBox()
    .configTransformBox({ onClose: o => debug('closed ' + o.name) });
}
function update(args) {}"));
            TestHost.Frames(3);
            var box = Object.FindObjectsOfType<TransformBox>().Single(b => b.gameObject.activeInHierarchy).transform;
            var boxed = TestHost.Find("Boxed").transform;
            // The box must match the cube's position and scale and hold the cube as a child.
            Assert.Equal(new Vector3(0, 0, 4), box.position);
            Assert.Equal(new Vector3(1.5f, 1, 1), box.localScale);
            Assert.True(boxed.IsChildOf(box));
            // The box's menu item acts as its close button and must run onClose.
            TestHost.Click(box.GetComponentInChildren<PortableMenuItem>().transform.position);
            Assert.Contains("closed Boxed", TestHost.Log);
            Drag(box.Find("Faces/Face").position + new Vector3(0.15f, 0, 0), 100, 0);
            Assert.True(box.position.x > 0.05f, "translated " + box.position);
            // A drag that the platform cancels lets go of the box at once, as a stop does.
            Drag(box.Find("Faces/Face").position + new Vector3(0.15f, 0, 0), 50, 0, () =>
            {
                ScriptManager.Instance.Gestures.OnDragCancelled(Vector3.zero);
                // Checked while the mouse is still held: after the cancel the box must already
                // have no parent.
                Assert.Null(box.parent);
            });
            Drag(box.Find("RotateHandles/RotateY").position, 30, 0);
            Assert.True(Quaternion.Angle(Quaternion.identity, box.rotation) > 5, "rotated " + box.rotation.eulerAngles);
            // Dragging a corner 200 pixels right and up must grow the box past its starting x
            // scale of 1.5.
            Drag(box.Find("Corners/Corner").position, 200, 200);
            Assert.True(box.localScale.x > 1.5f, "scaled " + box.localScale);
        }
    }
}
