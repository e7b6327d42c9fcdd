/*
 * Turns four action buttons on or off each frame according to a slider's value, and provides
 * button handlers that spend the slider, hand the turn to the enemy, or lower a second slider.
 * Update works out every button's interactable state again from the current value, so ResetSlider
 * needs no separate refresh. BoxSpawn spawns the speech box and a mouth, hides the battle box,
 * then sets the GameManager phase to Enemy before calling PhaseCheck.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarGrowth : MonoBehaviour
{

    public Slider slider;
    public Slider factsSlider;
    public Button[] buttons;
    public GameObject speechBox;
    public GameObject boxSpawn;
    public GameObject canvas;

    public GameObject panel;
    public GameObject rhetoricBattleBox;
    public GameObject mouth;
    public GameObject mouthSpawn;
    public GameObject gameManager;

    // Update is called once per frame
    void Update()
    {

        // Thresholds of 2, 5 and 8 unlock buttons 0 to 2; for example, a value of 6 enables
        // buttons 0 and 1 but not 2.
        if (slider.value >= 2)
        {
            buttons[0].interactable = true;
        }

        else
        {
            buttons[0].interactable = false;
        }

        if (slider.value >= 5)
        {
            buttons[1].interactable = true;
        }

        else
        {
            buttons[1].interactable = false;
        }

        if (slider.value >= 8)
        {
            buttons[2].interactable = true;
        }

        else
        {
            buttons[2].interactable = false;
        }

        // Button 3 needs an exactly full bar, and this line means buttons must hold at least four
        // entries.
        if (slider.value == slider.maxValue)
        {
            buttons[3].interactable = true;
        }

        else
        {
            buttons[3].interactable = false;
        }

    }

    public void ResetSlider(int amount)
    {
        slider.value -= amount;
    }

    public void BoxSpawn()
    {
        GameObject tmp;
        tmp = Instantiate(speechBox, boxSpawn.transform.position, Quaternion.identity);
        tmp.transform.SetParent(canvas.transform);
        GameObject tmp2;
        tmp2 = Instantiate(mouth, mouthSpawn.transform.position, Quaternion.identity);
        tmp2.transform.SetParent(mouthSpawn.transform);
        rhetoricBattleBox.SetActive(false);
        gameManager.GetComponent<GameManager>().phase = GameManager.Phase.Enemy;
        gameManager.GetComponent<GameManager>().PhaseCheck();
    }

    public void ReduceCredibility()
    {

        // While the counter is below 20, only ButtonsActive runs; from 20 up, the facts slider
        // drops by 2 instead.
        if (gameManager.GetComponent<GameManager>().counter < 20)
        {
            gameManager.GetComponent<GameManager>().ButtonsActive();

        }
        else
        {
            factsSlider.value -= 2;
        }

    }

}
