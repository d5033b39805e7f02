/*
 * Serializable color-to-prefab pair, so lists of them can be edited in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class ColToPrefab {
    public Color color;
    public GameObject prefab;
}
