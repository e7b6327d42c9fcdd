/*
 * Runs the enemy's turn. It spawns the enemy's speech box on the canvas and a mouth under
 * mouthSpawn, deals attackDamage (1 by default) to the player, then sets the Player phase before
 * calling PhaseCheck so the turn passes back.
 */
using UnityEngine;

public class EnemySpeech : MonoBehaviour
{
    public GameObject gameManager;
    public GameObject speechBox;
    public GameObject boxSpawn;
    public GameObject canvas;
    public GameObject mouth;
    public GameObject mouthSpawn;
    public GameObject playerHealth;
    public int attackDamage = 1;

    public void BoxSpawn()
    {
        GameObject tmp;
        tmp = Instantiate(speechBox, boxSpawn.transform.position, Quaternion.identity);
        tmp.transform.SetParent(canvas.transform);
        GameObject tmp2;
        tmp2 = Instantiate(mouth, mouthSpawn.transform.position, Quaternion.identity);
        tmp2.transform.SetParent(mouthSpawn.transform);
        playerHealth.GetComponent<PlayerHealth>().TakeDamage(attackDamage);
        gameManager.GetComponent<GameManager>().phase = GameManager.Phase.Player;
        gameManager.GetComponent<GameManager>().PhaseCheck();
    }
}
