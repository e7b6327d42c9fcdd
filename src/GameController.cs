using AbstractSpeechBox;
using Fungus;
using UnityEngine;
using System.Collections.Generic;

public enum CharacterType
{
    PLAYER,
    ENEMY
}

/**
 * Controls the entire game. Right now, handles the speech mouth and boxes of
 * the player and the opponent. 
 */
public class GameController : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it stays null until this Awake has run; a second GameController in the
	/// scene would replace the reference.
	/// </summary>
	public static GameController controller;

    // The position of the player's and opponents's mouth
	public Transform playerMouth;
	public Transform enemyMouth;

    // Stores history of choices the player has made.
    public List<Choice> choices = new List<Choice>();

    public SpeechBox speechBox;

    public bool gameOver;
    public bool pendingChoice;

    // Use this for initialization
    private void Awake() {
        controller = this;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public Transform getMouth(CharacterType characterType) {
        switch (characterType) {
            case CharacterType.PLAYER:
                return playerMouth;
            case CharacterType.ENEMY:
                return enemyMouth;
            default:
                return null;
        }
    }

    public SpeechBox InstantiateSpeechBox(CharacterType characterType) {
        Vector3 mouthPosition;
        Quaternion rotation = Quaternion.identity;
        switch (characterType) {
            case CharacterType.PLAYER:
                mouthPosition = playerMouth.position;
                break;
            case CharacterType.ENEMY:
                mouthPosition = enemyMouth.position;
                // The enemy's box is turned 180 degrees about Y, mirroring it relative to the
                // player's box.
                rotation = Quaternion.Euler(0, 180, 0);
                break;
            default:
                return null;
        }

        return Instantiate(speechBox, mouthPosition, rotation);
    }

    /// <summary>
    /// Fills in only the most recent choice, and only while one is pending; with no choices or
    /// nothing pending the call does nothing. Clearing the flag stops a later call from overwriting
    /// the answer.
    /// </summary>
    public void AddPlayerChoice(string playerChoice) {
        if (pendingChoice && choices.Count > 0) {
            Choice choice = choices[choices.Count - 1];
            choice.playerChoice = playerChoice;
            pendingChoice = false;
        }
    }

}
