/*
 * Swaps the panel out for the battle box when NewButtons is called.
 */
using UnityEngine;
using UnityEngine.UI;


public class FactsMenuOpen : MonoBehaviour
{

    public GameObject panel;
    public GameObject battleBox;

    public void NewButtons ()
    {
        panel.SetActive(false);
        battleBox.SetActive(true);
    }
}
