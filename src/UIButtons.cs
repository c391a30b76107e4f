/*
 * Public handlers for UI buttons, one quitting the application, one loading a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIButtons:MonoBehaviour
{
   public void Exit() 
    { Application.Quit(); }
    public void GoToScene(int sceneNom)
    {
        // Loads the scene by its build index.
        SceneManager.LoadScene(sceneNom);
    }
}
