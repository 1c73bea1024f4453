/*
 * Records which players are inside this trigger by collider name, and once both are in, reports a
 * win to the GameManager with both current colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetEndZone : MonoBehaviour
{
    public GameManager gm;
    public bool player1 = false;
    public bool player2 = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "player1")
        {
            player1 = true;
        }
        else if (collision.name == "player2")
        {
            player2 = true;
        }
        if (player1 && player2)
        {
            // The colour manager is found by the scene object name "ColorController" on every win
            // call.
            ColorSwitchManager csm = GameObject.Find("ColorController").GetComponent<ColorSwitchManager>();
            gm.win(csm.player1CurrentColor, csm.player2CurrentColor, gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "player1")
        {
            player1 = false;
        }
        else if (collision.name == "player2")
        {
            player2 = false;
        }
    }
    /// <summary>
    /// Runs the same both-inside check without a trigger event, so a win is reported only if both
    /// flags are already set.
    /// </summary>
    public void skipForMarkers()
    {
        if (player1 && player2)
        {
            ColorSwitchManager csm = GameObject.Find("ColorController").GetComponent<ColorSwitchManager>();
            gm.win(csm.player1CurrentColor, csm.player2CurrentColor, gameObject);
        }
    }
}
