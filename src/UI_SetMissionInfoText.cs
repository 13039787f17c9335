using UnityEngine;
using UnityEngine.UI;

public class UI_SetMissionInfoText : MonoBehaviour
{
    public void GenerateText(CityMissionGenerator.Cargo cargo)
    {
        SetText(cargo.Info, cargo.MoneyReward);
    }

    public void GenerateText(FireMissionGenerator.FirePlace firePlace)
    {
        SetText(firePlace.Info, firePlace.MoneyReward);
    }

    void SetText(string info, int moneyReward)
    {
        // Needs a Text on this object. The second line reads, for example, "Reward: 250".
        GetComponent<Text>().text = info + "\nReward: " + moneyReward;
    }
}
