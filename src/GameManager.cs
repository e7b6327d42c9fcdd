using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum Phase { Player, Enemy }

    public Phase phase;
    public int counter;
    public GameObject battleBox;
    public GameObject enemy;

    public void PhaseCheck()
    {
        // The enemy answers at once; its BoxSpawn hands the turn back.
        if (phase == Phase.Enemy)
        {
            enemy.GetComponent<EnemySpeech>().BoxSpawn();
        }
    }

    // Brings the battle box back and counts how often it was brought back.
    public void ButtonsActive()
    {
        battleBox.SetActive(true);
        counter++;
    }
}
