/*
 * Forwards an attack to the assigned player and logs a console message.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class test : MonoBehaviour {

    public PlayerController player;

	public void Attack()
    {

        player.ShowAttack();
        print("kek");
    }
}
