/*
 * Displays one recorded choice's answer in the panel's Text.
 */
using AbstractSpeechBox;
using UnityEngine;
using UnityEngine.UI;

public class ChoicePanel : MonoBehaviour
{
    public Text text;

    public void Fill(Choice choice)
    {
        text.text = choice.playerChoice;
    }
}
