/*
 * Pausing sets isPaused and stops scaled time by zeroing timeScale.
 */
using UnityEngine;

public class MenuHandler : MonoBehaviour
{
    public bool isPaused = false;
    public bool canOpenPauseMenu = true;

    public void pauseGame()
    {
        isPaused = true;
        Time.timeScale = 0;
    }
}
