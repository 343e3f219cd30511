/*
 * Turns single-finger swipes into Swipe events and steps between tab buttons on horizontal swipes.
 * Update calls TouchSwipeCheck each frame; it records where a moving touch began, and once the
 * finger is far enough from there it raises one event for the dominant axis and blocks more until
 * the touch stops or lifts. The handler added in Start finds the active tab panel and clicks the
 * next or previous button, so tabs and tabObjectsToCheck must list the tabs in the same order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets._Project.Scripts.Common.UI
{
    public class TabSwipeManager : MonoBehaviour
    {
        public enum SwipeDirection{ Up, Down, Right, Left };
        public event Action<SwipeDirection> Swipe;
        private bool swiping = false;
        private bool eventSent = false;
        private Vector2 lastPosition;
        private Vector2 touchDownPosition;
        public Button[] tabs;
        public GameObject[] tabObjectsToCheck;
        private int clickedButtonIndex;

        private void Start()
        {
            // The loop keeps the last active panel, and if none is active the previous index
            // stays. A Left swipe advances to the next tab and Right goes back, while Up and Down
            // do nothing.
            Swipe += direction =>
            {
                for (var i = 0; i < tabObjectsToCheck.Length; i++)
                {
                    if (tabObjectsToCheck[i].activeSelf)
                    {
                        clickedButtonIndex = i;
                    }
                }

                if ((direction == SwipeDirection.Left) && (clickedButtonIndex < tabs.Length-1))
                {
                    clickedButtonIndex++;
                    tabs[clickedButtonIndex].onClick.Invoke();
                }
                if ((direction == SwipeDirection.Right) && (clickedButtonIndex > 0))
                {
                    clickedButtonIndex--;
                    tabs[clickedButtonIndex].onClick.Invoke();
                }
            };
        }

        void Update()
        {
            TouchSwipeCheck();
        }

        private void TouchSwipeCheck()
        {
            if (Input.touchCount == 0)
            {
                swiping = false;
                eventSent = false;
                lastPosition = Vector2.zero;
                return;
            }

            var delta = (Vector2)Input.GetTouch(0).position - lastPosition;
            // Squared distance over squared screen width: a value above 0.03 means the finger
            // moved more than about 0.17 of the screen width, about 187 pixels on a screen 1080
            // pixels wide.
            var threshold = delta.sqrMagnitude / (Screen.width * Screen.width);

            if (Input.GetTouch(0).deltaPosition.sqrMagnitude != 0)
            {
                // The first moving frame only records the start point; threshold was computed
                // against the old position and goes unused this frame.
                if (!swiping)
                {
                    swiping = true;
                    lastPosition = Input.GetTouch(0).position;
                    return;
                }

                if (threshold > 0.03 && !eventSent && Swipe != null)
                {
                    Vector2 cur_pos = Input.GetTouch(0).position - lastPosition;
                    // Ties between the axes go to the vertical branch; Unity's touch coordinates
                    // grow upward, so positive y is Up.
                    if (Mathf.Abs(cur_pos.x) > Mathf.Abs(cur_pos.y))
                    {
                        if (cur_pos.x > 0)
                        {
                            Swipe(SwipeDirection.Right);
                        }
                        else
                        {
                            Swipe(SwipeDirection.Left);
                        }
                    }
                    else
                    {
                        if (cur_pos.y > 0)
                        {
                            Swipe(SwipeDirection.Up);
                        }
                        else
                        {
                            Swipe(SwipeDirection.Down);
                        }
                    }
                    eventSent = true;
                }
            }
            else
            {
                // A frame with no finger movement ends the gesture, so the next movement measures
                // from a fresh start point and may raise another event.
                swiping = false;
                eventSent = false;
            }
        }

        /// <summary>
        /// Follows the same steps with the left mouse button, except that movement is measured from
        /// the recorded start rather than per frame, so pausing while the button is held does not
        /// end the gesture.
        /// </summary>
        private void MouseSwipeCheck()
        {
            if (!Input.GetMouseButton(0))
            {
                swiping = false;
                eventSent = false;
                lastPosition = Vector2.zero;
                return;
            }

            var delta = Input.mousePosition - new Vector3(lastPosition.x, lastPosition.y, 0);
            var threshold = delta.sqrMagnitude / (Screen.width * Screen.width);

            if (delta.sqrMagnitude != 0)
            {
                if (!swiping)
                {
                    swiping = true;
                    lastPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    return;
                }

                if (threshold > 0.03 && !eventSent && Swipe != null)
                {
                    var currentMousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    var curPos = currentMousePosition - lastPosition;
                    if (Mathf.Abs(curPos.x) > Mathf.Abs(curPos.y))
                    {
                        if (curPos.x > 0)
                        {
                            Swipe(SwipeDirection.Right);
                        }
                        else
                        {
                            Swipe(SwipeDirection.Left);
                        }
                    }
                    else
                    {
                        if (curPos.y > 0)
                        {
                            Swipe(SwipeDirection.Up);
                        }
                        else
                        {
                            Swipe(SwipeDirection.Down);
                        }
                    }
                    eventSent = true;
                }
            }
            else
            {
                swiping = false;
                eventSent = false;
            }
        }
    }
}
