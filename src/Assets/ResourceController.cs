/*
 * Holds per-object values, setting health to 100 and a random count from 3 to 6 at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceController : MonoBehaviour
{
    public float resHealth;
    public int resCount;
    public List<Item> items = new List<Item>();
    

	// Use this for initialization
	void Start () {
        resHealth = 100;
        resCount = Random.Range(3, 7);
	}
}
