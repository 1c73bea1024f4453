/*
 * Each call to changeActive flips whether its own object is active.
 */
using UnityEngine;

public class BouncePad : MonoBehaviour
{
    public void changeActive()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
