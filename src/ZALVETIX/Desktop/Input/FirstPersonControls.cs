/*
 * Moves the main camera each frame from the Forward, Horizontal and Vertical input axes, scaled by
 * per-axis speeds and frame time. Caps Lock toggles between world-space and camera-relative
 * movement, and holding Left Shift slows all three axes tenfold.
 */
using UnityEngine;
using ZALVETIX.Common.Input;
using ZALVETIX.Common.Utilities;

namespace ZALVETIX.Desktop.Input
{
    public class FirstPersonControls : MonoBehaviour
    {
        private bool walking = false;
        private float forwardSpeed = 3f, sideSpeed = 2f, verticalSpeed = 2f;

        private void Update()
        {
            ProcessMovement();
        }

        private void ProcessMovement()
        {
            // GetKeyDown is true only on the frame the key goes down, so one press flips the mode
            // once rather than every frame it is held.
            if (UnityEngine.Input.GetKeyDown(KeyCode.CapsLock))
            {
                walking = !walking;
            }

            // Shift gives a fine-control mode: forward speed 3 becomes 0.3 units per second.
            float currentForwardSpeed = UnityEngine.Input.GetKey(KeyCode.LeftShift) ? forwardSpeed / 10 : forwardSpeed;
            float currentSideSpeed = UnityEngine.Input.GetKey(KeyCode.LeftShift) ? sideSpeed / 10 : sideSpeed;
            float currentVerticalSpeed = UnityEngine.Input.GetKey(KeyCode.LeftShift) ? verticalSpeed / 10 : verticalSpeed;

            float forwardAxis = UnityEngine.Input.GetAxis("Forward");
            float horizontalAxis = UnityEngine.Input.GetAxis("Horizontal");
            float verticalAxis = UnityEngine.Input.GetAxis("Vertical");

            Transform cameraTransform = Camera.main.transform;

            float deltaTime = Time.deltaTime;
            // Multiplying by deltaTime makes the speeds per second regardless of frame rate; a
            // full axis at 60 fps moves 3 / 60 = 0.05 units forward.
            float inLocalSpaceForward = forwardAxis * currentForwardSpeed * deltaTime;
            float inLocalSpaceSideways = horizontalAxis * currentSideSpeed * deltaTime;
            float inLocalSpaceVertical = verticalAxis * currentVerticalSpeed * deltaTime;

            // Move in world space if walking, otherwise relative to the camera
            if (walking)
            {
                cameraTransform.position += new Vector3(inLocalSpaceSideways, inLocalSpaceVertical, inLocalSpaceForward);
            } else
            {
                cameraTransform.Translate(inLocalSpaceSideways, inLocalSpaceVertical, inLocalSpaceForward);
            }
        }
    }
}
