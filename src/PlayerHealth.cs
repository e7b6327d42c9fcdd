/*
 * Holds the player's health on a slider that fills to maxValue at Start. TakeDamage subtracts the
 * amount; when the value first reaches zero or below, it starts Death, which sets isDead at once,
 * waits three seconds, hides the battle box and loads "Lose".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{

    public Slider playerHealth;
    public GameObject battleBox;
    public GameObject levelManager;
    bool isDead;

    void Start()
    {
        playerHealth.value = playerHealth.maxValue;
    }

    public void TakeDamage(int amount)
    {

        // isDead is set at the start of the coroutine, so hits during the three-second wait are
        // ignored and Death never starts twice.
        if (isDead)
        {
            return;
        }

        playerHealth.value -= amount;

        if (playerHealth.value <= 0)
        {
           StartCoroutine(Death());
        }
    }

    IEnumerator Death()
    {
        isDead = true;
        // The lose scene loads three seconds after health reaches zero.
        yield return new WaitForSeconds(3);
        battleBox.SetActive(false);
        levelManager.GetComponent<LevelManager>().LoadLevel("Lose");
    }

}
