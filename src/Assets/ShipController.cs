/*
 * Drives an object from cross-platform input axes: vertical input moves it forward only, and
 * horizontal input turns it at 50 degrees per second per unit of input. A 5-unit forward ray stops
 * thrust near anything tagged Floor. The z position is nudged back whenever it leaves the range
 * -400 to 800.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

public class ShipController : MonoBehaviour {

    public float speed;

    float x;
    float y;

    

    // Use this for initialization
    void Start () {


		
	}
	
	// Update is called once per frame
	void Update () {

        x = CrossPlatformInputManager.GetAxis("Horizontal");
        y = CrossPlatformInputManager.GetAxis("Vertical");
        if (y < 0)
        {
            y = 0;
        }

        RaycastHit hit;

        // On a Floor hit, the object backs off one unit per second and forward input is zeroed for
        // this frame, so it cannot press into the surface.
        if (Physics.Raycast(transform.position, transform.forward, out hit, 5f))
        {
            if (hit.collider.gameObject.tag == "Floor")
            {
                gameObject.transform.position -= gameObject.transform.forward * Time.deltaTime;
                y = 0;
            }
        }
        Debug.DrawRay(transform.position, transform.forward, Color.red, 10, true);
        gameObject.transform.Translate(new Vector3(0, 0, y) * Time.deltaTime * speed);
        gameObject.transform.Rotate(0, x * 50 * Time.deltaTime, 0);
        // Moves one unit per frame back toward the range, rather than clamping in one step.
        if (gameObject.transform.position.z > 800)
        {
            gameObject.transform.position += Vector3.back;
        }
        if (gameObject.transform.position.z < -400)
        {
            gameObject.transform.position += Vector3.forward;
        }
    }
}
