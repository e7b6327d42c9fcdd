/*
 * Tracks enemy health on a slider that Start fills to its maximum. TakeDamage lowers it and, at
 * zero or below, starts Death. Death sets isDead so that later hits are ignored, waits three
 * seconds, hides the battle box and loads the Win level.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealth : MonoBehaviour
{

    public Slider enemyHealth;
    public GameObject battleBox;
    public GameObject levelManager;
    bool isDead;

    // Start is called before the first frame update
    void Start()
    {
        enemyHealth.value = enemyHealth.maxValue;
    }

    public void TakeDamage(int amount)
    {

        if (isDead)
        {
            return;
        }

        enemyHealth.value -= amount;

        if (enemyHealth.value <= 0)
        {
           StartCoroutine(Death());
        }
    }

    IEnumerator Death()
    {
        isDead = true;
        yield return new WaitForSeconds(3);
        battleBox.SetActive(false);
        levelManager.GetComponent<LevelManager>().LoadLevel("Win");
    }

}
