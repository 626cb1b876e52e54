/*
 * Loads the scene named MainScene as soon as this component awakes.
 */
using UnityEngine;

public class Preload : MonoBehaviour
{
    void Awake()
    {
        Application.LoadLevel("MainScene");
    }
}
