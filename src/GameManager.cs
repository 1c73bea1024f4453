/*
 * Tracks both players' deaths, respawns them, and moves the level through checkpoints to a final
 * win screen. A death reaches playerHit, which counts it, requests a death voice and calls
 * respawn. respawn spawns colour-matched particles at the death spot and returns both players to
 * their start positions, and alreadyDied blocks a further respawn until deleteDeathPlaces runs
 * 0.25 s later. win either moves the start positions to the next checkpoint or, at the last
 * checkpoint, pauses the game and shows the death counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [SerializeField] GameObject player1, player2;
    /// <summary>
    /// Start positions that respawn restores; win moves them to each new checkpoint's respawn
    /// points.
    /// </summary>
    private Vector3 player1StartPos, player2StartPos;
    /// <summary>
    /// World position of the screen's top-right corner, computed once in Start. Its negated y is
    /// the fall line that Update checks, and it does not follow later camera moves.
    /// </summary>
    private Vector2 gameBounds;
    public AudioManager audioManager;
    private int player1Deaths = 0, player2Deaths = 0;
    public GameObject[] player1Particles, player2Particles;

    public ColorSwitchManager colorController;

    private GameObject deathPlace1, deathPlace2;
    private bool alreadyDied = false;
    public Text player1DeathText, player2DeathText;
    public GameObject winUI;
    public moveCamera camera;
    public MenuHandler menuHandler;

    // Start is called before the first frame update
    void Start()
    {
        player1StartPos = player1.transform.position;
        player2StartPos = player2.transform.position;
        gameBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));
    }

    public void playerHit(int player)
    {
        if(player == 1)
        {
            // The death is counted and the voice requested even when respawn then does nothing
            // because alreadyDied is set.
            player1Deaths += 1;
            audioManager.playDeath1();
        }
        else
        {
            player2Deaths += 1;
            audioManager.playDeath2();
        }

        respawn(player);
}

    // Update is called once per frame
    void Update()
    {
        // A player below the fall line counts as hit, but falls are not checked while alreadyDied
        // is set.
        if (!alreadyDied && player1.transform.position.y < -gameBounds.y)
        {
            playerHit(1);
        }

        if (!alreadyDied && player2.transform.position.y < -gameBounds.y)
        {
            playerHit(2);
        }
    }

    public void respawn(int playerWhoDied)
    {
        if (!alreadyDied)
        {
            alreadyDied = true;

            // Particle arrays are ordered blue, red, yellow for player 1 and green, purple, orange
            // for player 2, which differs from the end portal's order; an unmatched colour keeps
            // index 0.
            int index = 0;
            string color = colorController.player1CurrentColor;
            switch (color)
            {
                case "blue":
                    index = 0;
                    break;
                case "red":
                    index = 1;
                    break;
                case "yellow":
                    index = 2;
                    break;
            }

            int index2 = 0;
            string color2 = colorController.player2CurrentColor;
            switch (color2)
            {
                case "green":
                    index2 = 0;
                    break;
                case "purple":
                    index2 = 1;
                    break;
                case "orange":
                    index2 = 2;
                    break;
            }

            if (playerWhoDied == 1)
            {
                // The particles are parented to a new empty object at the death spot, so
                // destroying that object in deleteDeathPlaces removes them as well.
                deathPlace1 = new GameObject();
                deathPlace1.transform.position = player1.transform.position;
                Instantiate(player1Particles[index], deathPlace1.transform);
            }
            else
            {
                deathPlace2 = new GameObject();
                deathPlace2.transform.position = player2.transform.position;
                Instantiate(player2Particles[index2], deathPlace2.transform);
            }

            Invoke("deleteDeathPlaces", 0.25f);

            // Either player's death sends both players back to their start positions.
            player1.transform.position = player1StartPos;
            player2.transform.position = player2StartPos;
        }
    }

    void deleteDeathPlaces()
    {
        if(deathPlace1 != null)
            Destroy(deathPlace1);
        if (deathPlace2 != null)
            Destroy(deathPlace2);
        // alreadyDied is cleared only here, 0.25 s after a respawn, which allows fall checks and
        // respawns again.
        alreadyDied = false;
    }

    public void win(string color1, string color2, GameObject script)
    {
        // gotoNextCheckpoint advances currentCheckpoint, so only a checkpoint before the last has
        // a next one to go on to; at the last the game is won.
        if(camera.currentCheckpoint < camera.checkpoints.Length - 1)
        {
            camera.gotoNextCheckpoint();
            Transform respawn1 = camera.checkpoints[camera.currentCheckpoint].transform.Find("respawn1");
            Transform respawn2 = camera.checkpoints[camera.currentCheckpoint].transform.Find("respawn2");
            player1StartPos = respawn1.position;
            player2StartPos = respawn2.position;
            // The end zone that reported the win is deactivated, so it cannot report again.
            script.SetActive(false);
        }
        else
        {
            menuHandler.canOpenPauseMenu = false;
            menuHandler.pauseGame();
            // Each count line is then tinted by the colour passed in: any colour other than yellow
            // or red gives blue, and any colour other than green or purple gives orange.
            player1DeathText.text = "Player 1 died " + player1Deaths.ToString() + " times";
            player2DeathText.text = "Player 2 died " + player2Deaths.ToString() + " times";
            //yellow
            if (color1 == "yellow")
            {
                player1DeathText.color = new Color32(206, 182, 59, 255);
            }
            //red
            else if (color1 == "red")
            {
                player1DeathText.color = new Color32(167, 42, 42, 255);
            }
            //blue
            else
            {
                player1DeathText.color = new Color32(45, 64, 210, 255);
            }
            //green
            if (color2 == "green")
            {
                player2DeathText.color = new Color32(38, 90, 44, 255);
            }
            //purple
            else if (color2 == "purple")
            {
                player2DeathText.color = new Color32(107, 50, 164, 255);
            }
            //orange
            else
            {
                player2DeathText.color = new Color32(191, 85, 49, 255);
            }
            winUI.SetActive(true);
            // Disabling MovePlayer1 and MovePlayer2 stops their Update calls; each speed value is
            // set to 0 first.
            player1.GetComponent<MovePlayer1>().myAnimator.SetFloat("speed", 0);
            player1.GetComponent<MovePlayer1>().enabled = false;
            player2.GetComponent<MovePlayer2>().myAnimator.SetFloat("speed", 0);
            player2.GetComponent<MovePlayer2>().enabled = false;
        }
    }
}
