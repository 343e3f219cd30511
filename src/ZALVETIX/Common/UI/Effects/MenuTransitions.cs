/*
 * Animates transitions of the mix menu, driving every animation as a coroutine on the menu's
 * components. Opening a mix slides the qualifying tiles onto the chosen tile and waits until each
 * move reports done. Only then does it build the mix page at that tile's place, hand it the tile's
 * mix and the menu, hide the tile and start the page's own display transition from the tile's
 * scale. Minimizing shrinks every other item, waits for all of them, then pauses half a second
 * before the caller's callback runs.
 */
using ZALVETIX.Common.Collections;
using ZALVETIX.Common.GameObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets._Project.Scripts.Common.Scripting;
using ZALVETIX.Common.GameObjects.Factories;
using ZALVETIX.Desktop.UI;
using UnityEngine;

namespace ZALVETIX.Common.UI.Effects
{
    public class MenuTransitions
    {
        public static void TiledScriptsToSingleMixPage(IPlatformDependentMixMenu menu, ObjectCollection objectCollection, GameObject mixMenuItem, MixPageFactory factory)
        {
            GameObject mixPageObject = null;

            float speed = 8;

            // All page setup is in the callback, so the page is created only after the last tile
            // has arrived.
            objectCollection.StartCoroutine(MoveAllTilesToOneTile(objectCollection, mixMenuItem, speed, () =>
            {
                mixPageObject = factory.Create();
                mixPageObject.transform.position = mixMenuItem.transform.position;


                // Faces away from the camera, kept upright: the levelled direction is looked along
                // from the page's own position.
                Vector3 lookAtPos = mixPageObject.transform.position - Camera.main.transform.position;
                // Zeroing the height keeps the page from tilting when the camera sits above or
                // below it.
                lookAtPos.y = 0;
                mixPageObject.transform.LookAt(mixPageObject.transform.position + lookAtPos);

                IMixPage page = mixPageObject.GetComponent<IMixPage>();
                page.SetMix(mixMenuItem.GetComponent<IMixMenuItem>().GetMix());
                page.SetBaseMixMenu(menu);

                mixMenuItem.SetActive(false);

                mixPageObject.transform.parent = objectCollection.transform;

                // The page gets the tile's local scale so its transition can start from the tile's
                // size.
                page.GetMonoBehaviour().StartCoroutine(page.PerformDisplayTransition(mixMenuItem.transform.localScale));

            }));


        }

        private static IEnumerator MoveAllTilesToOneTile(ObjectCollection objectCollection, GameObject scriptMenuItem, float speed, Action callback)
        {
            int doneCount = 0;
            int numToDo = 0;

            var children = objectCollection.transform.GetComponentsInChildren<IMixMenuItem>();

            foreach (var child in children)
            {
                var tileTransform = child.GetTransform();

                // Direct children of the collection and the chosen tile itself are moved; nested
                // items that are neither stay where they are.
                if (tileTransform.parent == objectCollection.transform || tileTransform == scriptMenuItem.transform)
                {
                    Vector3 startPos = tileTransform.position;
                    // Subtracting forward times -0.1 adds 0.1 along forward: a tile at (1,2,3)
                    // facing (0,0,1) gives an end point of (1,2,3.1).
                    Vector3 endPos = scriptMenuItem.transform.position - (scriptMenuItem.transform.forward * -0.1f);

                    // Start a transition
                    ++numToDo;
                    objectCollection.StartCoroutine(GameObjectUtility.MoveFromTo(tileTransform, startPos, endPos, speed, () =>
                    {
                        ++doneCount;
                    }, true));

                }
            }

            // Each lambda adds to the same captured doneCount; with no qualifying tiles numToDo
            // stays 0 and the callback runs at once, without yielding.
            while (doneCount < numToDo)
            {
                yield return new WaitForFixedUpdate();
            }

            callback();
        }

        public static void SingleScriptPageToTiledScripts(ObjectCollection objectCollection, GameObject scriptPageObject)
        {

        }

        public static void MinimizeOthersThenDisappear(DesktopMixMenu desktopScriptMenu, ObjectCollection objectCollection, GameObject scriptMenuItem, Action callback)
        {
            desktopScriptMenu.StartCoroutine(MinimizeOtherScripts(desktopScriptMenu,objectCollection, scriptMenuItem, callback));
        }

        public static IEnumerator MinimizeOtherScripts(DesktopMixMenu desktopScriptMenu, ObjectCollection objectCollection, GameObject scriptMenuItem, Action callback)
        {
            int doneCount = 0;
            int numToDo = 0;

            var children = objectCollection.transform.GetComponentsInChildren<IMixMenuItem>();
            foreach (var child in children)
            {
                var childMenuItem = child.GetTransform();

                // Skips the chosen item so it stays visible while the others shrink.
                if (childMenuItem != objectCollection.transform && childMenuItem != scriptMenuItem.transform)
                {

                    ++numToDo;
                    objectCollection.StartCoroutine(child.Minimize(() =>
                    {
                        ++doneCount;
                    }));
                }
            }


            while (doneCount < numToDo)
            {
                yield return new WaitForFixedUpdate();
            }

            // A fixed half-second pause after the last minimize finishes, before control goes back
            // to the caller.
            yield return new WaitForSeconds(0.5f);

            callback();
        }
    }
}
