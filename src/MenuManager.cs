using UnityEngine;

/// <summary>
/// Shows one panel of a canvas at a time. CurrentMenu is set in the scene to the panel shown
/// first.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public GameObject CurrentMenu;

    public void ShowMenu(GameObject menu)
    {
        if (CurrentMenu != null)
        {
            CurrentMenu.SetActive(false);
        }
        CurrentMenu = menu;
        CurrentMenu.SetActive(true);
    }
}
