/*
 * Runs each player's three-colour cycle: only the platforms, moving platforms and bounce pads of a
 * player's current colour are live, and a button press turns the cycle left or right. Player 1
 * cycles through red, yellow and blue, and player 2 through purple, green and orange. A switch
 * first hides the old colour, unparenting any player standing on it, and then shows the new
 * colour. The new colour's set method writes the current-colour string, which is then passed to
 * the player, the end portal and the turning UI circle. Start puts both players on their start
 * colours before any switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColorSwitchManager : MonoBehaviour
{
    [Header("General")]
    public MenuHandler menuHandler;
    public EndPortalColorChanger[] endPortal;

    [Header("Player 1")]
    public GameObject uiCirclePlayer1;
    /// <summary>
    /// Running angle of player 1's UI circle in degrees. Red starts at 15, yellow at 75 and blue at
    /// 135, and each switch adds or subtracts 60, so red turned right ends at 75.
    /// </summary>
    private int circle1Rotation;

    public GameObject[] redObjects, yellowObjects, blueObjects;
    /// <summary>
    /// Moving platforms have canMove set true while their colour is current and false otherwise.
    /// </summary>
    public PlatformMovement[] movingRedObjects, movingYellowObjects, movingBlueObjects;

    /// <summary>
    /// Written only by setRed, setYellow and setBlue. switchPlayer1, GameManager and the end portal
    /// read it, so it must hold one of those exact lowercase names.
    /// </summary>
    public string player1CurrentColor;
    /// <summary>
    /// Any value other than "red" or "yellow" starts player 1 on blue.
    /// </summary>
    public string player1StartColor;
    public MovePlayer1 player1;

    [Header("Player 2")]
    public GameObject uiCirclePlayer2;
    /// <summary>
    /// The same running angle for player 2: orange starts at 43, purple at 103 and green at 163,
    /// each 60 apart.
    /// </summary>
    private int circle2Rotation;
    public GameObject[] purpleObjects, greenObjects, orangeObjects;
    public PlatformMovement[] movingPurpleObjects, movingGreenObjects, movingOrangeObjects;

    public string player2CurrentColor;
    /// <summary>
    /// Any value other than "purple" or "green" starts player 2 on orange.
    /// </summary>
    public string player2StartColor;
    public MovePlayer2 player2;

    //Sounds
    public AudioSource[] colorChange;
    /// <summary>
    /// Receives playColorChange on every switch, and may skip the sound when it is at its cap.
    /// </summary>
    public AudioManager audioManager;

    [Header("Player 1 bounce pads")]
    public BouncePad[] redBouncePads;
    public BouncePad[] blueBouncePads;
    public BouncePad[] yellowBouncePads;

    [Header("Player 2 bounce pads")]
    public BouncePad[] orangeBouncePads;
    public BouncePad[] purpleBouncePads;
    public BouncePad[] greenBouncePads;

    [Header("Vars for ui rotation")]
    public float duration;
    public Transform circle1;
    /// <summary>
    /// Step for the next Rotate coroutine, set just before it starts. The coroutine reads it as
    /// soon as it is started, so later changes do not alter a turn already in progress.
    /// </summary>
    int rotationAngle1 = 0;

    public Transform circle2;
    int rotationAngle2 = 0;

    void Start()
    {
        // The other two colours are hidden before the start colour is shown. Only the start
        // colour's bounce pads are toggled here, so from then on a colour's pads have been toggled
        // an odd number of times exactly while that colour is current.
        circle2Rotation = 0;
        if (string.Equals(player1StartColor, "red"))
        {
            circle1Rotation = 15;
            hideYellow();
            hideBlue();
            setRed();
            if (redBouncePads.Length != 0)
            {
                toggleMushrooms(redBouncePads);
            }
        }
        else if(string.Equals(player1StartColor, "yellow"))
        {
            circle1Rotation = 75;
            hideRed();
            hideBlue();
            setYellow();
            if (yellowBouncePads.Length != 0)
            {
                toggleMushrooms(yellowBouncePads);
            }
        }
        else
        {
            circle1Rotation = 135;
            hideRed();
            hideYellow();
            setBlue();
            if (blueBouncePads.Length != 0)
            {
                toggleMushrooms(blueBouncePads);
            }
        }
        // setRed, setYellow or setBlue has just written player1CurrentColor, so the player
        // receives the start colour.
        player1.switchColor(player1CurrentColor);

        if (string.Equals(player2StartColor, "purple"))
        {
            circle2Rotation = 103;
            hideGreen();
            hideOrange();
            setPurple();
            if (purpleBouncePads.Length != 0)
            {
                toggleMushrooms(purpleBouncePads);
            }
        }
        else if (string.Equals(player2StartColor, "green"))
        {
            circle2Rotation = 163;
            hidePurple();
            hideOrange();
            setGreen();
            if (greenBouncePads.Length != 0)
            {
                toggleMushrooms(greenBouncePads);
            }
        }
        else
        {
            circle2Rotation = 43;
            hidePurple();
            hideGreen();
            setOrange();
            if (orangeBouncePads.Length != 0)
            {
                toggleMushrooms(orangeBouncePads);
            }
        }
        player2.switchColor(player2CurrentColor);

        // Sets the circles' start angles directly, with no animation.
        uiCirclePlayer1.transform.rotation = Quaternion.Euler(Vector3.forward * circle1Rotation);
        uiCirclePlayer2.transform.rotation = Quaternion.Euler(Vector3.forward * circle2Rotation);
    }

    void Update()
    {
        // No colour input is read while the menu reports a pause.
        if (menuHandler.isPaused == false)
        {
            //Left
            if (Input.GetButtonDown("ChangeColour1") && Input.GetAxisRaw("ChangeColour1") < 0)
            {
                switchPlayer1(false, player1CurrentColor);
            }
            //Right
            else if (Input.GetButtonDown("ChangeColour1"))
            {
                switchPlayer1(true, player1CurrentColor);
            }

            //Left
            if (Input.GetButtonDown("ChangeColour2") && Input.GetAxisRaw("ChangeColour2") < 0)
            {
                switchPlayer2(false, player2CurrentColor);
            }
            //Right
            else if (Input.GetButtonDown("ChangeColour2"))
            {
                switchPlayer2(true, player2CurrentColor);
            }
        }
    }

    /// <summary>
    /// Hides the colour named by currentColor and toggles its pads, then shows the neighbouring
    /// colour in the chosen direction and toggles its pads too; turning right goes red to yellow to
    /// blue and back to red. If the string matches none of the three, no objects change, but the
    /// player, circle, sound and portal steps below still run.
    /// </summary>
    public void switchPlayer1(bool right, string currentColor)
    {
        //From blue -> yellow/red
        if (string.Equals(currentColor, "blue"))
        {
            hideBlue();
            if (blueBouncePads.Length != 0)
            {
                toggleMushrooms(blueBouncePads);
            }
            if (right)
            {
                setRed();
                if (redBouncePads.Length != 0)
                {
                    toggleMushrooms(redBouncePads);
                }
            }
            else
            {
                setYellow();
                if (yellowBouncePads.Length != 0)
                {
                    toggleMushrooms(yellowBouncePads);
                }
            }
        }
        //From yellow -> red/blue
        else if (string.Equals(currentColor, "yellow"))
        {
            hideYellow();
            if (yellowBouncePads.Length != 0)
            {
                toggleMushrooms(yellowBouncePads);
            }
            if (right)
            {
                setBlue();
                if (blueBouncePads.Length != 0)
                {
                    toggleMushrooms(blueBouncePads);
                }
            }
            else
            {
                setRed();
                if (redBouncePads.Length != 0)
                {
                    toggleMushrooms(redBouncePads);
                }
            }
        }
        //From red -> yellow/blue
        else if (string.Equals(currentColor, "red"))
        {
            hideRed();
            if (redBouncePads.Length != 0)
            {
                toggleMushrooms(redBouncePads);
            }
            if (right)
            {
                setYellow();
                if (yellowBouncePads.Length != 0)
                {
                    toggleMushrooms(yellowBouncePads);
                }
            }
            else
            {
                setBlue();
                if (blueBouncePads.Length != 0)
                {
                    toggleMushrooms(blueBouncePads);
                }
            }
        }

        // player1CurrentColor now holds the new colour, written by the set method above.
        player1.switchColor(player1CurrentColor);
        if (right)
        {
            // rotationAngle1 must be set before StartCoroutine because Rotate reads it at once.
            // circle1Rotation is updated afterwards, which is still in time because Rotate reads
            // it only when the turn ends.
            rotationAngle1 = 60;
            StartCoroutine(Rotate());
            circle1Rotation += 60;
        }
        else
        {
            rotationAngle1 = -60;
            StartCoroutine(Rotate());
            circle1Rotation -= 60;
        }

        // The colour-change sound is requested on every switch, even when currentColor matched no
        // colour.
        audioManager.playColorChange();
        // Player 1's portal is element 0 and player 2's is element 1, so endPortal needs at least
        // two entries.
        endPortal[0].changeColors(player1CurrentColor);
    }

    /// <summary>
    /// Each set method writes the player's current-colour string before anything else, and this is
    /// the only place that string changes.
    /// </summary>
    public void setBlue()
    {
        player1CurrentColor = "blue";
        for (int i = 0; i < blueObjects.Length; i++)
        {
            blueObjects[i].SetActive(true);
        }

        if(movingBlueObjects.Length != 0)
        {
            for (int i = 0; i < movingBlueObjects.Length; i++)
            {
                movingBlueObjects[i].canMove = true;
            }
        }
    }
    public void hideBlue()
    {
        // Players are unparented before each platform is deactivated, so a player held as a child
        // is not deactivated along with it.
        for (int i = 0; i < blueObjects.Length; i++)
        {
            removePlayers(i, blueObjects);
            blueObjects[i].SetActive(false);
        }

        // Moving platforms are frozen first, and then removeParent is called on each of them
        // through playerOnMovingPlatform.
        if (movingBlueObjects.Length != 0)
        {
            for (int i = 0; i < movingBlueObjects.Length; i++)
            {
                movingBlueObjects[i].canMove = false;
            }
            playerOnMovingPlatform("blue", 1);
        }
    }

    public void setYellow()
    {
        player1CurrentColor = "yellow";
        for (int i = 0; i < yellowObjects.Length; i++)
        {
            yellowObjects[i].SetActive(true);
        }

        if (movingYellowObjects.Length != 0)
        {
            for (int i = 0; i < movingYellowObjects.Length; i++)
            {
                movingYellowObjects[i].canMove = true;
            }
        }
    }

    public void hideYellow()
    { 
        for (int i = 0; i < yellowObjects.Length; i++)
        {
            removePlayers(i, yellowObjects);
            yellowObjects[i].SetActive(false);
        }
        if (movingYellowObjects.Length != 0)
        {
            for (int i = 0; i < movingYellowObjects.Length; i++)
            {
                movingYellowObjects[i].canMove = false;
            }
            playerOnMovingPlatform("yellow", 1);
        }
    }

    public void setRed()
    {
        player1CurrentColor = "red";
        for (int i = 0; i < redObjects.Length; i++)
        {
            redObjects[i].SetActive(true);
        }

        if (movingRedObjects.Length != 0)
        {
            for (int i = 0; i < movingRedObjects.Length; i++)
            {
                movingRedObjects[i].canMove = true;
            }
        }
    }

    public void hideRed()
    {
        for (int i = 0; i < redObjects.Length; i++)
        {
            removePlayers(i, redObjects);
            redObjects[i].SetActive(false);
        }

        if (movingRedObjects.Length != 0)
        {
            for (int i = 0; i < movingRedObjects.Length; i++)
            {
                movingRedObjects[i].canMove = false;
            }
            playerOnMovingPlatform("red", 1);
        }
    }

    /// <summary>
    /// Calls changeActive once on each pad; an empty array does nothing.
    /// </summary>
    public void toggleMushrooms(BouncePad[] bouncePads)
    {
        for (int i = 0; i < bouncePads.Length; i++)
        {
            bouncePads[i].changeActive();
        }
    }

    /// <summary>
    /// Calls removeParent on each moving platform of the given colour. For player 1, any colour
    /// other than blue or red selects yellow; for player 2, any colour other than green or purple
    /// selects orange.
    /// </summary>
    void playerOnMovingPlatform(string color, int player)
    {
        if (player == 1)
        {
            if (string.Equals(color, "blue"))
            {
                for (int i = 0; i < movingBlueObjects.Length; i++)
                {
                    movingBlueObjects[i].removeParent();
                }
            }
            else if (string.Equals(color, "red"))
            {
                for (int i = 0; i < movingRedObjects.Length; i++)
                {
                    movingRedObjects[i].removeParent();
                }
            }
            else
            {
                for (int i = 0; i < movingYellowObjects.Length; i++)
                {
                    movingYellowObjects[i].removeParent();
                }
            }
        }
        else
        {
            if (string.Equals(color, "green"))
            {
                for (int i = 0; i < movingGreenObjects.Length; i++)
                {
                    movingGreenObjects[i].removeParent();
                }
            }
            else if (string.Equals(color, "purple"))
            {
                for (int i = 0; i < movingPurpleObjects.Length; i++)
                {
                    movingPurpleObjects[i].removeParent();
                }
            }
            else
            {
                for (int i = 0; i < movingOrangeObjects.Length; i++)
                {
                    movingOrangeObjects[i].removeParent();
                }
            }
        }
    }

    /// <summary>
    /// Mirrors switchPlayer1 for player 2: turning right goes orange to purple to green and back to
    /// orange, so orange at 43 degrees turned right ends at 103.
    /// </summary>
    public void switchPlayer2(bool right, string currentColor)
    {
        //From Purple -> Green/Orange
        if (string.Equals(currentColor, "purple"))
        {
            hidePurple();
            if (purpleBouncePads.Length != 0)
            {
                toggleMushrooms(purpleBouncePads);
            }
            if (right)
            {
                setGreen();
                if (greenBouncePads.Length != 0)
                {
                    toggleMushrooms(greenBouncePads);
                }
            }
            else
            {
                setOrange();
                if (orangeBouncePads.Length != 0)
                {
                    toggleMushrooms(orangeBouncePads);
                }
            }
        }
        //From Green -> Orange/Purple
        else if (string.Equals(currentColor, "green"))
        {
            hideGreen();
            if (greenBouncePads.Length != 0)
            {
                toggleMushrooms(greenBouncePads);
            }
            if (right)
            {
                setOrange();
                if (orangeBouncePads.Length != 0)
                {
                    toggleMushrooms(orangeBouncePads);
                }
            }
            else
            {
                setPurple();
                if (purpleBouncePads.Length != 0)
                {
                    toggleMushrooms(purpleBouncePads);
                }
            }
        }
        //From Orange -> Purple/Green
        else if (string.Equals(currentColor, "orange"))
        {
            hideOrange();
            if (orangeBouncePads.Length != 0)
            {
                toggleMushrooms(orangeBouncePads);
            }
            if (right)
            {
                setPurple();
                if (purpleBouncePads.Length != 0)
                {
                    toggleMushrooms(purpleBouncePads);
                }
            }
            else
            {
                setGreen();
                if (greenBouncePads.Length != 0)
                {
                    toggleMushrooms(greenBouncePads);
                }
            }
        }

        player2.switchColor(player2CurrentColor);
        if (right)
        {
            // Here circle2Rotation changes before the coroutine starts. Rotate2 reads it only at
            // the end, so either order gives the same result.
            circle2Rotation += 60;
            rotationAngle2 = 60;
            StartCoroutine(Rotate2());
        }
        else
        {
            circle2Rotation -= 60;
            rotationAngle2 = -60;
            StartCoroutine(Rotate2());
        }

        audioManager.playColorChange();
        endPortal[1].changeColors(player2CurrentColor);
    }

    public void setPurple()
    {
        player2CurrentColor = "purple";
        for (int i = 0; i < purpleObjects.Length; i++)
        {
            purpleObjects[i].SetActive(true);
        }

        if (movingPurpleObjects.Length != 0)
        {
            for (int i = 0; i < movingPurpleObjects.Length; i++)
            {
                movingPurpleObjects[i].canMove = true;
            }
        }
    }
    public void hidePurple()
    {
        for (int i = 0; i < purpleObjects.Length; i++)
        {
            removePlayers(i, purpleObjects);
            purpleObjects[i].SetActive(false);
        }

        if (movingPurpleObjects.Length != 0)
        {
            for (int i = 0; i < movingPurpleObjects.Length; i++)
            {
                movingPurpleObjects[i].canMove = false;
            }
            playerOnMovingPlatform("purple", 2);
        }
    }

    public void setGreen()
    {
        player2CurrentColor = "green";
        for (int i = 0; i < greenObjects.Length; i++)
        {
            greenObjects[i].SetActive(true);
        }

        if (movingGreenObjects.Length != 0)
        {
            for (int i = 0; i < movingGreenObjects.Length; i++)
            {
                movingGreenObjects[i].canMove = true;
            }
        }
    }

    public void hideGreen()
    {
        for (int i = 0; i < greenObjects.Length; i++)
        {
            removePlayers(i, greenObjects);
            greenObjects[i].SetActive(false);
        }

        if (movingGreenObjects.Length != 0)
        {
            for (int i = 0; i < movingGreenObjects.Length; i++)
            {
                movingGreenObjects[i].canMove = false;
            }
            playerOnMovingPlatform("green", 2);
        }
    }

    public void setOrange()
    {
        player2CurrentColor = "orange";
        for (int i = 0; i < orangeObjects.Length; i++)
        {
            orangeObjects[i].SetActive(true);
        }

        if (movingOrangeObjects.Length != 0)
        {
            for (int i = 0; i < movingOrangeObjects.Length; i++)
            {
                movingOrangeObjects[i].canMove = true;
            }
        }
    }
    public void hideOrange()
    {
        for (int i = 0; i < orangeObjects.Length; i++)
        {
            removePlayers(i, orangeObjects);
            orangeObjects[i].SetActive(false);
        }

        if (movingOrangeObjects.Length != 0)
        {
            for (int i = 0; i < movingOrangeObjects.Length; i++)
            {
                movingOrangeObjects[i].canMove = false;
            }
            playerOnMovingPlatform("orange", 2);
        }
    }

    /// <summary>
    /// Transform.Find with a plain name searches only the direct children of platform i, so a
    /// player nested deeper is not unparented.
    /// </summary>
    void removePlayers(int i, GameObject[] platforms)
    {
        Transform player1 = null;
        Transform player2 = null;
        // Both lookups use the child names "player1" and "player2", so the player objects must
        // carry exactly those names.
        player1 = platforms[i].transform.Find("player1");
        if (player1 != null)
        {
            // SetParent(null) moves the player to the scene root and by default keeps its world
            // position.
            player1.SetParent(null);
        }
        player2 = platforms[i].transform.Find("player2");
        if (player2 != null)
        {
            player2.SetParent(null);
        }
    }

    /// <summary>
    /// Turns circle1 by rotationAngle1 over duration seconds, one step per frame, starting from
    /// whatever rotation it has when started. With a duration of 0.2 and 60 degrees, at 0.1 s the
    /// slerp factor is 0.5, which gives 30 degrees. At the end circle1 is set to the exact target
    /// and the UI circle to the absolute circle1Rotation, so its final angle does not depend on
    /// where an overlapping turn left circle1.
    /// </summary>
    IEnumerator Rotate()
    {
        float elapsedTime = 0.0f;

        Quaternion startRot = circle1.rotation;
        Quaternion toRot = circle1.rotation * Quaternion.Euler(Vector3.forward * rotationAngle1);

        while (elapsedTime < duration)
        {
            // elapsedTime / duration runs from 0 toward 1, but the loop exits before reaching 1,
            // so the final assignment below is what lands on the target.
            circle1.rotation = Quaternion.Slerp(startRot, toRot, (elapsedTime / duration));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        circle1.rotation = toRot;
        uiCirclePlayer1.transform.rotation = Quaternion.Euler(Vector3.forward * circle1Rotation);
    }


    /// <summary>
    /// The same turn for player 2's circle, using rotationAngle2 and circle2Rotation.
    /// </summary>
    IEnumerator Rotate2()
    {
        float elapsedTime = 0.0f;

        Quaternion startRot = circle2.rotation;
        Quaternion toRot = circle2.rotation * Quaternion.Euler(Vector3.forward * rotationAngle2);

        while (elapsedTime < duration)
        {
            circle2.rotation = Quaternion.Slerp(startRot, toRot, (elapsedTime / duration));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        circle2.rotation = toRot;
        uiCirclePlayer2.transform.rotation = Quaternion.Euler(Vector3.forward * circle2Rotation);
    }
}
