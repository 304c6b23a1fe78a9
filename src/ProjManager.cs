using UnityEngine;
using TMPro;
using UnityEngine.InputSystem;

/// <summary>
/// Central game state: counts generators, owns the HUD texts and switches between active, paused
/// and game-over states through Time.timeScale.
/// </summary>
public class ProjManager : MonoBehaviour
{
    public enum GameState { MainMenu, Pause, Active, GameOver }

    //Machine status
    public bool isDoingGenerator;
    public float generatorsDone;
    public float generatorsAmount;
    private GameObject[] generators;
    [SerializeField] public TextMeshProUGUI ammo;
    [SerializeField] public TextMeshProUGUI generatorsFixed;
    [SerializeField] public TextMeshProUGUI shockWaveStatus;

    //Game status
    [SerializeField] public GameObject blackPanel;
    [SerializeField] public GameObject gameOverPanel;
    [SerializeField] public GameObject restartButton;
    [SerializeField] public GameObject quitButton;
    [SerializeField] public GameObject resumeButton;
    [SerializeField] public GameObject objective;
    public GameState currentState;

    private void Start()
    {
        //Grabs all machines in the scene for the purpose of calculating how many of them there are.
        generators = GameObject.FindGameObjectsWithTag("Generator");
        generatorsAmount = generators.Length;
        // If the scene has no tagged generators the goal reads 0 / 0 and the first completed
        // repair would already end the game.
        generatorsFixed.text = "Machines done: " + generatorsDone + " / " + generatorsAmount;

        //At start the panels should not be active in-game.
        gameOverPanel.SetActive(false);
        restartButton.SetActive(false);
        quitButton.SetActive(false);

        CheckGameState(GameState.Active);
    }

    /// <summary>
    /// Handles the work to be done by the game depending on its state. The UI changes to adapt to the newly set game state.
    /// </summary>
    public void CheckGameState(GameState newGameState)
    {
        currentState = newGameState;

        switch (currentState)
        {
            case GameState.MainMenu:
                Time.timeScale = 1;
                break;
            case GameState.Pause:
                // A timeScale of 0 freezes physics, WaitForSeconds coroutines and deltaTime
                // movement, while UI buttons keep working.
                Time.timeScale = 0;
                blackPanel.SetActive(true);
                quitButton.SetActive(true);
                resumeButton.SetActive(true);
                break;
            case GameState.Active:
                Time.timeScale = 1;
                blackPanel.SetActive(false);
                quitButton.SetActive(false);
                resumeButton.SetActive(false);
                break;
            // Both death and finishing every generator land here, so the same panel and buttons
            // appear for winning and losing.
            case GameState.GameOver:
                Time.timeScale = 0;
                blackPanel.SetActive(true);
                gameOverPanel.SetActive(true);
                restartButton.SetActive(true);
                quitButton.SetActive(true);
                objective.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Controls switch between pause and running states through the pause input.
    /// </summary>
    private void OnPause(InputValue input)
    {
        if (currentState == GameState.Active)
        {
            CheckGameState(GameState.Pause);
        }
        else if (currentState == GameState.Pause)
        {
            CheckGameState(GameState.Active);
        }
    }
}
