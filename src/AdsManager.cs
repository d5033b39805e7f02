using UnityEngine;

/// <summary>
/// Sits on the GameManager and holds the end-screen container that runner.dying measures from.
/// </summary>
public class AdsManager : MonoBehaviour {
    public GameObject container;
}
