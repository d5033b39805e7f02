using UnityEngine;

/// <summary>
/// The slow-time pickup. The runner picks it up on trigger contact.
/// </summary>
public class PowerUp : MonoBehaviour {

    // Takes the pickup out of the level.
    public void absorb()
    {
        Destroy(gameObject);
    }
}
