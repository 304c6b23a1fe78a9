using UnityEngine;
using UnityEngine.SceneManagement;

public class ProjUiButtons : MonoBehaviour
{
    private ProjManager projManager;
    private GameObject manager;

    // Start is called before the first frame update
    void Start()
    {
        manager = GameObject.FindGameObjectWithTag("Manager");
        projManager = manager.GetComponent<ProjManager>();
    }

    /// <summary>
    /// When game ends by completing machines or dying, the quit button can be clicked to quit the game.
    /// </summary>
    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Restarts the level.
    /// </summary>
    public void Restart()
    {
        // Reloads the scene by name, which must match the scene in the build settings; timeScale
        // is reset by the new manager's Start.
        SceneManager.LoadScene("Scene1");
    }

    //resumes the current level.
    public void Resume()
    {
        // Returns to Active, which restores timeScale to 1 and hides the pause panel.
        projManager.CheckGameState(ProjManager.GameState.Active);
    }
}
