/*
 * Holds a single button handler that returns to the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Informationscript : MonoBehaviour
{
    //Simple back button
    public void back()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
