/*
 * Fills a screen with one panel per choice recorded in GameController.controller, and hands
 * control back when the screen closes. Display clears old panels from body, stores the
 * ShowPlayerChoices caller, instantiates and fills a ChoicePanel for each choice, then shows the
 * screen. OnScreenClose calls Continue on that stored caller and hides the screen, so Display must
 * run first.
 */
using AbstractSpeechBox;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerChoicesScreen : MonoBehaviour
{
    public GameObject body;
    public ChoicePanel panel;
    private ShowPlayerChoices showPlayerChoices;

    public void Display(ShowPlayerChoices showPlayerChoices) {
        // Destroy any existing children of the body.
        List<GameObject> children = new List<GameObject>();
        // Children are gathered into a list first and destroyed afterwards, rather than destroyed
        // while the transform is being enumerated.
        foreach (Transform child in body.transform) {
            children.Add(child.gameObject);
        }
        children.ForEach((GameObject child) => Destroy(child));

        this.showPlayerChoices = showPlayerChoices;
        // Instantiate buttons for the choice.
        foreach (Choice choice in GameController.controller.choices) {
            ChoicePanel panel = Instantiate(this.panel, transform.position, Quaternion.identity);
            panel.Fill(choice);
            // Passing false keeps the panel's local layout values instead of its world position
            // when it is placed under body.
            panel.transform.SetParent(this.body.transform, false);
        }
        gameObject.SetActive(true);
    }

    public void OnScreenClose() {
        Debug.Log("The screen is being closed.");
        showPlayerChoices.Continue();
        gameObject.SetActive(false);
    }
}
