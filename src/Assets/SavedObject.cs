/*
 * Attaches a single public integer ID to the object it sits on.
 */
using UnityEngine;

public class SavedObject : MonoBehaviour
{
    public int objectID;
}
