using UnityEngine;

public class PlatformMovement : MonoBehaviour
{
    public bool canMove;

    /// <summary>
    /// Lets go of whatever rides on the platform.
    /// </summary>
    public void removeParent()
    {
        transform.DetachChildren();
    }
}
