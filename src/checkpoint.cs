using UnityEngine;

/// <summary>
/// The respawn point. savedDist is the distance reached when the runner last passed a checkpoint.
/// </summary>
public class checkpoint : MonoBehaviour {
    public float savedDist;
}
