using UnityEngine;

public class MovePlayer2 : MonoBehaviour
{
    public Animator myAnimator;

    /// <summary>
    /// The animator has one state per colour, named after it.
    /// </summary>
    public void switchColor(string color)
    {
        myAnimator.Play(color);
    }
}
