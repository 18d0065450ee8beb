/*
 * Sits on a scene holder prefab from a level bundle and lists that game's hidden objects, which the
 * level's game controller copies when it sets the holder up.
 */
using UnityEngine;

public class BundleImporter : MonoBehaviour
{
    public GameObject[] hiddenObjectsInThisGame;
}
