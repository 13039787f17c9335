using UnityEngine;

public class BaseTrigger : MonoBehaviour
{
    public GameObject ButtonEnterBase;
    public GameObject BasePanel;
    public GameObject MissionPanel;


    bool insideTrigger;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame while the player stays inside, so finishing and pausing repeat until
        // the player leaves the trigger.
        if (insideTrigger)//ЗАБРАЛ КОНВОИ В БАЗЫ
        {
            MenuManagerPolice.instance.BTN_FinishMission();
            MissionPanel.SetActive(true);
            MenuManagerPolice.instance.SetPause(true);
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))//POLICE
        {
            insideTrigger = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))//POLICE
        {
            insideTrigger = false;
            ButtonEnterBase.SetActive(false);
        }
    }
}
