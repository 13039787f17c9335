using UnityEngine;

public class MenuManagerCity : MonoBehaviour
{
    private static MenuManagerCity _instance;

    public GameObject MissionsButton;
    public GameObject SelectedMissionButton;
    public GameObject ReleaseRopeButton;
    public GameObject WinPanel;
    public GameObject LosePanel;

    public int SelectedHelicopter;
    public bool DieCycle;

    //Singleton
    public static MenuManagerCity instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MenuManagerCity>();
            }
            return _instance;
        }
    }

    // Starts the fall; ChopperControls crashes the helicopter when it stops or after 10 seconds.
    public void Die()
    {
        DieCycle = true;
    }

    /// <summary>
    /// Shows the lose panel and stops scaled time. Win does the same with the win panel. Nothing
    /// here sets the time scale back.
    /// </summary>
    public void RealDieFromCollision()
    {
        LosePanel.SetActive(true);
        Time.timeScale = 0f;
    }

    public void Win()
    {
        WinPanel.SetActive(true);
        Time.timeScale = 0f;
    }
}
