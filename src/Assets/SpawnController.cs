/*
 * Keeps the number of Beast-tagged objects topped up to MaxBeast. Each physics step counts them
 * and makes one spawn attempt per missing object, and pressing C adds another attempt. Each
 * attempt moves this object's own transform to a random point and casts a ray from it. A prefab is
 * placed only where that ray lands on Floor away from the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SpawnController : MonoBehaviour {

    public GameObject[] beastPrefab;
    public int MaxBeast;
    public int beastCount;

    public Transform playerPos;
    private float playerDistance;

    Transform spawnerPos;

    Vector3 randomPos;
    float randomValueX;
    float randomValueZ;

    // Use this for initialization
    void Start () {
        spawnerPos = GetComponent<Transform>();

    }

    // Update is called once per frame
    void FixedUpdate () {
        playerDistance = Vector3.Distance(playerPos.position, transform.position);
        beastCount = GameObject.FindGameObjectsWithTag("Beast").Length;
        if (Input.GetKeyDown(KeyCode.C))
        {
            Spawn();
        }

        if (beastCount < MaxBeast)
        {
            // For example, with MaxBeast 10 and 7 found, this makes 3 attempts. Attempts that
            // place nothing are retried on the next step, because the count is taken again.
            for (int i = 0; i < MaxBeast - beastCount; i++)
            {
                Spawn();
            }
        }
    }

    void Spawn()
    {
        randomValueX = Random.Range(-150f, 150f);
        randomValueZ = Random.Range(-150f, 150f);

        spawnerPos.localPosition = new Vector3(randomValueX, 20, randomValueZ);
        // The random rotation aims the unbounded ray in any direction, so many attempts miss the
        // floor and spawn nothing.
        spawnerPos.localRotation = Random.rotation;

        int rnd = Random.Range(0, beastPrefab.Length);

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            // Spawns must be more than 25 units from the player.
            if (hit.collider.gameObject.tag == "Floor" && (Vector3.Distance(playerPos.position, hit.point) > 25))
            {
                Instantiate(beastPrefab[rnd], hit.point, Quaternion.identity);
            }
        }
    }
}
