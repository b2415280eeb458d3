/*
 * StateMachineBehaviour with no overrides, so placing it on an animator state has no effect.
 */
using UnityEngine;

public class DestroyObject : StateMachineBehaviour {
}
