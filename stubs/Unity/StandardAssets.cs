// Stand-in for Unity's Standard Assets: the cross-platform input's virtual axes (set by the host's
// joystick and look commands) and the first-person controller, as the game changed it (hodit, "is walking").
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        /// <summary>The host holds a virtual axis at a value until it is set again.</summary>
        public static void SetAxisValue(string name, float value) => axes[name] = value;
    }
}

namespace UnityStandardAssets.Utility
{
    /// <summary>ShipController imports this namespace and calls nothing in it: this only makes the namespace.</summary>
    public static class Namespace { }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    using UnityStandardAssets.CrossPlatformInput;

    /// <summary>Only enabled and disabled by the game.</summary>
    public class HeadBob : MonoBehaviour { }

    /// <summary>Walks its object by Horizontal/Vertical in its own facing (4 m/s) up to solid colliders, turns it by Mouse X and its
    /// child camera's pitch by Mouse Y (degrees a frame); not while its Rigidbody is kinematic.</summary>
    public class RigidbodyFirstPersonController : MonoBehaviour
    {
        public const float Speed = 4f;
        /// <summary>The body's radius: a walk stops this far from a solid (not trigger) collider.</summary>
        public const float Body = 0.5f;
        public bool hodit;
        public bool Jumping => enabled && CrossPlatformInputManager.GetAxis("Jump") > 0;

        void Update()
        {
            var rb = GetComponent<Rigidbody>();
            float h = CrossPlatformInputManager.GetAxis("Horizontal"), v = CrossPlatformInputManager.GetAxis("Vertical");
            hodit = (h != 0 || v != 0) && !(rb != null && rb.isKinematic);
            if (hodit)
            {
                var flat = Quaternion.Euler(0, transform.eulerAngles.y, 0);
                var move = flat * new Vector3(h, 0, v) * Speed * Time.deltaTime;
                if (!Physics.Cast(transform.position, move, out _, move.magnitude + Body, gameObject)) transform.position += move;
            }
            transform.Rotate(0, CrossPlatformInputManager.GetAxis("Mouse X"), 0);
            var cam = Camera.main;
            if (cam != null && cam.transform.parent == transform)
            {
                var pitch = cam.transform.localRotation.eulerAngles.x;
                pitch = (pitch > 180 ? pitch - 360 : pitch) - CrossPlatformInputManager.GetAxis("Mouse Y");
                cam.transform.localRotation = Quaternion.Euler(System.Math.Max(-89, System.Math.Min(89, pitch)), 0, 0);
            }
        }
    }
}
