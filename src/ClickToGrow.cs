/*
 * Fills a slider by clicks and passes the turn to the enemy. Start empties the slider, and
 * SliderIncrease adds 2 per call and then refreshes the GameManager buttons. BoxSpawn spawns the
 * speech box and a mouth, hides the battle box, then sets the Enemy phase before calling
 * PhaseCheck.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickToGrow : MonoBehaviour
{
    public Slider slider;
    public GameObject speechBox;
    public GameObject boxSpawn;
    public GameObject canvas;

    public GameObject panel;
    public GameObject battleBox;
    public GameManager gameManager;
    public GameObject mouth;
    public GameObject mouthSpawn;

    // Start is called before the first frame update
    void Start()
    {
        slider.value = slider.minValue;
    }

    public void SliderIncrease()
    {
        slider.value += 2;
        gameManager.ButtonsActive();
    }

    public void BoxSpawn()
    {
        GameObject tmp;
        tmp = Instantiate(speechBox, boxSpawn.transform.position, Quaternion.identity);
        tmp.transform.SetParent(canvas.transform);
        battleBox.SetActive(false);
        GameObject tmp2;
        tmp2 = Instantiate(mouth, mouthSpawn.transform.position, Quaternion.identity);
        tmp2.transform.SetParent(mouthSpawn.transform);
        gameManager.phase = GameManager.Phase.Enemy;
        gameManager.PhaseCheck();
    }
}
