/*
 * Builds in code the prefab templates that the DependencyInstaller hands out, using SceneLoader's
 * Child, Label, Primitive and Set helpers. Fill creates one root, builds each template under it
 * and stores the template's root object in an installer field. Fields that the components read are
 * wired directly when public and through Set by reflection when private. SceneLoader.BuildCommon
 * calls Fill right after it adds the installer.
 */
using UnityEngine;
using ZALVETIX.Common.Controllers;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.UI.PortableMenu;
using ZALVETIX.Desktop.Input;
using ZALVETIX.Desktop.UI;
using static Assets._Project.Scripts.Common.SceneLoaders.SceneLoader;

namespace Assets._Project.Scripts.Common.SceneLoaders
{
    /// <summary>
    /// Placeholder prefabs: templates under an inactive "Prefabs" object (so they never run), with
    /// only the children and components the code looks up. Instantiate copies them to the scene root.
    /// </summary>
    public static class Prefabs
    {
        public static void Fill(DependencyInstaller installer)
        {
            var root = new GameObject("Prefabs");
            // The root is deactivated before any template is attached to it, so adding components
            // to the templates runs none of their Awake or OnEnable.
            root.SetActive(false);
            Transform r = root.transform;
            installer.TransformBoxPrefab = TransformBox(r);
            installer.DesktopMixMenuItemPrefab = MixMenuItem(r);
            installer.DesktopScriptPagePrefab = Child("MixPage", r);
            installer.PortableMenuPrefab = Child("PortableMenu", r).AddComponent<PortableMenu>().gameObject;
            installer.PortableMenuItemPrefab = PortableMenuItem(r);
            installer.VideoControlsPrefab = Child("VideoControls", r).AddComponent<VideoControls>().gameObject;
            installer.InGameConsolePrefab = Child("InGameConsole", r);
            installer.DesktopInScriptMenuPrefab = InScriptMenu(r);
            installer.DesktopInScriptTextMenuItemPrefab = InScriptMenuItem(r, "InScriptTextMenuItem");
            // Only the text item gets this label; the image item has none. At z -0.01 the label
            // sits just in front of the item's quad.
            Label("Text", installer.DesktopInScriptTextMenuItemPrefab.transform, new Vector3(0, 0, -0.01f));
            installer.DesktopInScriptImageMenuItemPrefab = InScriptMenuItem(r, "InScriptImageMenuItem");
            installer.DesktopCamera = DesktopCamera(r);
        }

        // The installer instantiates it as the scene's main camera.
        private static GameObject DesktopCamera(Transform r)
        {
            var camera = Child("Main Camera", r);
            camera.AddComponent<Camera>();
            camera.AddComponent<FirstPersonControls>();
            // The cursor sits one unit ahead of the camera along its forward axis.
            Child("Cursor", camera.transform, new Vector3(0, 0, 1)).AddComponent<DesktopCursor>();
            return camera;
        }

        // The click handler looks for the item on the grandparent of the collider hit.
        private static GameObject MixMenuItem(Transform r)
        {
            var item = Child("MixMenuItem", r).AddComponent<DesktopMixMenuItem>();
            item.Display = Child("Display", item.transform);
            item.ThumbnailObject = Primitive(PrimitiveType.Quad, "Thumbnail", item.Display.transform, new Vector3(0, 0.06f, 0), 0.2f, true);
            item.DisplayObjects = Child("Info", item.Display.transform, new Vector3(0, -0.09f, 0));
            // The collider is 0.2 by 0.12, the size of the info card. Both it and the Thumbnail
            // collider sit two levels below the item (item, Display, child), so a hit on either
            // one finds the item as its grandparent.
            item.DisplayObjects.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.12f, 0.01f);
            var fields = Child("TextFields", item.DisplayObjects.transform);
            // The labels step down from y 0.04 to -0.045 inside the card's ±0.06 height. At z
            // -0.001 they sit just in front of the collider.
            Label("Name", fields.transform, new Vector3(0, 0.04f, -0.001f));
            Label("Author", fields.transform, new Vector3(0, 0.01f, -0.001f));
            Label("Version", fields.transform, new Vector3(0, -0.02f, -0.001f));
            Label("Description", fields.transform, new Vector3(0, -0.045f, -0.001f));
            // Text sized to the 0.2-unit card (the default 36 pt would be metres wide).
            foreach (var label in fields.GetComponentsInChildren<TMPro.TextMeshPro>(true)) label.fontSize = 0.2f;
            item.TopPanel = Child("TopPanel", item.transform, new Vector3(0, 0.15f, 0));
            item.BottomPanel = Child("BottomPanel", item.transform, new Vector3(0, -0.15f, 0));
            item.RunButton = Child("RunButton", item.transform);
            item.BlockedOverlay = Child("BlockedOverlay", item.transform);
            // The overlay starts hidden on every copy.
            item.BlockedOverlay.SetActive(false);
            return item.gameObject;
        }

        private static GameObject PortableMenuItem(Transform r)
        {
            var item = Child("PortableMenuItem", r);
            // The item's only collider is this 0.1 by 0.1 box on its root; BG and Icon have their
            // colliders removed.
            item.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.01f);
            var bg = Primitive(PrimitiveType.Quad, "BG", item.transform, Vector3.zero, 0.1f, false);
            // Icon and Text are children of the 0.1-scaled BG, so their offsets are scaled too.
            // Icon's y of 0.1 is 0.01 units, its 0.6 scale is 0.06 units, and Text's y of -0.3 is
            // -0.03 units.
            Primitive(PrimitiveType.Quad, "Icon", bg.transform, new Vector3(0, 0.1f, -0.01f), 0.6f, false);
            Label("Text", bg.transform, new Vector3(0, -0.3f, -0.01f));
            item.AddComponent<PortableMenuItem>();
            return item;
        }

        // The title must be the first TextMeshPro under the menu.
        private static GameObject InScriptMenu(Transform r)
        {
            var menu = Child("InScriptMenu", r);
            // No other label is added under the menu, so this one is the first TextMeshPro in
            // hierarchy order.
            Label("Title", menu.transform, new Vector3(0, 0.2f, -0.01f));
            Child("Objects", menu.transform);
            var script = menu.AddComponent<DesktopInScriptMenu>();
            script.TopBar = Child("TopBar", menu.transform);
            script.BottomBar = Child("BottomBar", menu.transform);
            // At z 0.01 the background sits behind the title, which is at z -0.01.
            script.Background = Primitive(PrimitiveType.Quad, "Background", menu.transform, new Vector3(0, 0, 0.01f), 1f, false);
            return menu;
        }

        // Clicks match the item's own object, so the collider sits on the root.
        private static GameObject InScriptMenuItem(Transform r, string name)
        {
            // The 0.25-scaled quad keeps its collider on the item's root object.
            var item = Primitive(PrimitiveType.Quad, name, r, Vector3.zero, 0.25f, true);
            item.AddComponent<DesktopInScriptMenuItem>();
            return item;
        }

        private static GameObject TransformBox(Transform r)
        {
            var box = Child("TransformBox", r).AddComponent<TransformBox>();
            Transform t = box.transform;
            // Each string must match a field name declared on TransformBox itself. GetField does
            // not return private fields of base classes, and for any name it cannot find it
            // returns null, so Set throws.
            Set(box, "glassBox", Primitive(PrimitiveType.Cube, "GlassBox", t, Vector3.zero, 1f, false));
            Set(box, "frameGroup", Child("Frame", t));
            Set(box, "IExhibitableContainer", Child("Container", t));
            var faces = Child("Faces", t);
            Set(box, "faceGroup", faces);
            // The glass box is a unit cube, so z -0.5 puts the move handle on its front face.
            var face = Primitive(PrimitiveType.Cube, "Face", faces.transform, new Vector3(0, 0, -0.5f), 0.3f, true).AddComponent<TranslateHandle>();
            face.mainBox = t;
            var corners = Child("Corners", t);
            Set(box, "cornerGroup", corners);
            // The scale handle is on the corner (0.5, 0.5, -0.5). Its origin is the diagonally
            // opposite corner (-0.5, -0.5, 0.5), the point that scaling is measured from.
            var corner = Primitive(PrimitiveType.Cube, "Corner", corners.transform, new Vector3(0.5f, 0.5f, -0.5f), 0.08f, true).AddComponent<ScaleHandle>();
            corner.mainBox = t;
            corner.origin = Child("CornerOrigin", corners.transform, new Vector3(-0.5f, -0.5f, 0.5f)).transform;
            var rotates = Child("RotateHandles", t);
            Set(box, "rotateHandleGroup", rotates);
            // The rotate handle sits 0.6 above the centre, 0.1 above the top face, and turns the
            // box about the up axis.
            var rotate = Primitive(PrimitiveType.Sphere, "RotateY", rotates.transform, new Vector3(0, 0.6f, 0), 0.08f, true).AddComponent<RotateHandle>();
            rotate.mainBox = t;
            rotate.axis = Vector3.up;
            var edits = Child("EditMenuParents", t);
            Set(box, "editMenuParents", edits);
            var menu = Child("Menu", t).AddComponent<TransformBoxMenu>();
            menu.mainBox = box;
            // The four menu positions lie 0.7 from the centre on ±x and ±z, which is 0.2 outside
            // each side face of the unit box.
            menu.potentialMenuPositions = new[]
            {
                Child("+x", edits.transform, new Vector3(0.7f, 0, 0)).transform,
                Child("-x", edits.transform, new Vector3(-0.7f, 0, 0)).transform,
                Child("+z", edits.transform, new Vector3(0, 0, 0.7f)).transform,
                Child("-z", edits.transform, new Vector3(0, 0, -0.7f)).transform
            };
            return box.gameObject;
        }
    }
}
