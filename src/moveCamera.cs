using UnityEngine;

public class moveCamera : MonoBehaviour
{
    public int currentCheckpoint = 0;
    public GameObject[] checkpoints;

    /// <summary>
    /// Puts the camera over the next checkpoint, keeping its own z.
    /// </summary>
    public void gotoNextCheckpoint()
    {
        currentCheckpoint += 1;
        Vector3 target = checkpoints[currentCheckpoint].transform.position;
        transform.position = new Vector3(target.x, target.y, transform.position.z);
    }
}
