/*
 * Loads whichever scene name is passed to StartLevel; Start does nothing.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MainSceneScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public void StartLevel(string scene)
    {
        Application.LoadLevel(scene);
    }





}
