/*
 * Shows short-lived text popups and deals damage to the enemy. DisplayText shows a loss popup only
 * while the GameManager counter is below 20. DamageEnemy applies attackDamage only while the enemy
 * slider is above zero, so no damage text appears once it reaches zero. Each popup is parented to
 * its canvas and destroyed after one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageText : MonoBehaviour
{
    public GameObject factsLoss;
    public GameObject lossSpawn;
    public GameObject lossCanvas;
    public GameObject damageText;
    public GameObject damageSpawn;
    public GameObject damageCanvas;
    public GameObject gameManager;
    public GameObject enemyHealth;
    public int attackDamage;
 
   public void DisplayText()
    {
        if (gameManager.GetComponent<GameManager>().counter < 20)
        {
            GameObject tmp;
            tmp = Instantiate(factsLoss, lossSpawn.transform.position, Quaternion.identity);
            tmp.transform.SetParent(lossCanvas.transform);
            Destroy(tmp, 1f);
        }
    }

    public void DamageEnemy ()
    {
        if (enemyHealth.GetComponent<EnemyHealth>().enemyHealth.value > 0)
        {
            enemyHealth.GetComponent<EnemyHealth>().TakeDamage(attackDamage);
            GameObject tmp = Instantiate(damageText, damageSpawn.transform.position, Quaternion.identity);
            tmp.transform.SetParent(damageCanvas.transform);
            Destroy(tmp, 1f);
        }

        else
        {
            return;
        }
    }

}
