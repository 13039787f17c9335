using UnityEngine;

public class MenuManagerPolice : MonoBehaviour
{
    private static MenuManagerPolice _instance;

    public GameManager.MissionStatePolice missionState;

    //Singleton
    public static MenuManagerPolice instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MenuManagerPolice>();
            }
            return _instance;
        }
    }

    public void SetPause(bool pause)
    {
        // Unpausing always sets 1, dropping any other time scale that was in use.
        Time.timeScale = pause ? 0f : 1f;
    }

    /// <summary>
    /// Only records the state.
    /// </summary>
    public void BTN_FinishMission()
    {
        missionState = GameManager.MissionStatePolice.Finished;
    }
}
