using UnityEngine;

public class SkyEngine : MonoBehaviour {

    public float Speed;

    // Use this for initialization
    void Start () {
        // Float Random.Range includes both ends, giving 2 to 5 units per second.
        Speed = Random.Range(2f, 5f);
	}

    // Update is called once per frame
    void Update()
    {

        // Calculates the new position of the object
        transform.Translate(Vector3.forward * Time.deltaTime * Speed);

        //Checks last object position
        if (transform.localPosition.z >= 800)
        {
            // Resets the position of the objects behind the background image
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -400f);
            // Each wrap picks a fresh speed, so passes vary.
            Speed = Random.Range(2f, 5f);
        }
    }
}
