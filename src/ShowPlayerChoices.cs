using Fungus;
using UnityEngine;

public class ShowPlayerChoices : Command
{
    public GameObject playerChoicesScreen;

    // The screen's close button continues the command.
    public override void OnEnter()
    {
        playerChoicesScreen.GetComponent<PlayerChoicesScreen>().Display(this);
    }
}
