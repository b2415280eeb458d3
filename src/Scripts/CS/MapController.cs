/*
 * Moves and turns a minimap marker to match the player. Each frame a reference transform is placed
 * at the player. Its local position, divided by the size of the current area, gives fractions from
 * 0 to 1 that are lerped into the marker's map rectangle. World x 240 divides two areas, each with
 * its own reference transform and size.
 */
using UnityEngine;

public class MapController : MonoBehaviour {

    Transform playerPos;
    public Transform zeroFunc;
    public Transform zeroFuncLvl2;
    public Transform playerMarker;
    Mathf X;
    Mathf Y;
    Vector3 playerPosVec;

    [Range(0f,1f)]
    public float posX;
    [Range(0f,1f)]
    public float posY;

    float xMax = 950f;
    float yMax = 955f;
    float xMax2 = 1166;
    float yMax2 = 1190f;

	float yMapMax = 170f;
	float yMapMin = -140f;
	float xMapMax = 160f;
	float xMapMin = -160f;

	void Start () {

        playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
	}
	

	void Update () {

	    if(playerPos.position.x < 240f) {
            zeroFunc.position = playerPos.position;
            // Local z divided by 955 gives posX, and one minus local x divided by 950 gives posY;
            // the * 100 / 100 cancels out. For example, local z 477.5 gives posX 0.5 and marker x
            // = Lerp(-160, 160, 0.5) = 0. Lerp clamps, so positions off the map stay on its edge.
            posX = zeroFunc.localPosition.z / yMax * 100 / 100;
            posY = 1 - zeroFunc.localPosition.x / xMax * 100 / 100 ;
            playerMarker.localPosition = new Vector3(Mathf.Lerp(xMapMin, xMapMax, posX), Mathf.Lerp(yMapMin, yMapMax, posY), 0);
            // The marker turns opposite to the player's yaw.
            Quaternion localRot = Quaternion.Euler(0, 0, -playerPos.rotation.eulerAngles.y);
            playerMarker.rotation = localRot;
        }
        else {
            zeroFuncLvl2.position = playerPos.position;
            posX = zeroFuncLvl2.localPosition.z / yMax2 * 100 / 100;
            posY = 1 - zeroFuncLvl2.localPosition.x / xMax2 * 100 / 100 ;
            playerMarker.localPosition = new Vector3(Mathf.Lerp(xMapMin, xMapMax, posX), Mathf.Lerp(yMapMin, yMapMax, posY), 0);
            Quaternion localRot = Quaternion.Euler(0, 0, -playerPos.rotation.eulerAngles.y);
            playerMarker.rotation = localRot;
        }

    }
   
}
