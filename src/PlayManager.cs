using UnityEngine;
using UnityEngine.UI;

public class PlayManager : MonoBehaviour
{
    public static PlayManager instance;
    public GameObject ExitPanel, SettingPanel, StorePanel, InfoPanel, PausePanel, MiniMap, SettingBack, CityMapPanel, JobPanel, PlayPanel, MinMapObj, CompletePanel;
    public GameObject[] Panels;
    public bool PauseGame, SteeringGet, AdAvailable;
    public Slider GoodsDamageSlider;
    public Text GoldText;

    void Awake()
    {
        instance = this;
    }

    // Shows the panel at index and hides the others; an index past the list hides them all.
    public void PanelSettings(int index)
    {
        for (int i = 0; i < Panels.Length; i++)
        {
            // A negative index also hides them all.
            Panels[i].SetActive(i == index);
        }
    }

    // Back to driving after a continue reward.
    public void ExitToGame()
    {
        ExitPanel.SetActive(false);
        CompletePanel.SetActive(false);
        PlayPanel.SetActive(true);
        PauseGame = false;
        // Without this the unpause leaves deltaTime at zero, so timers and WaitForSeconds stand
        // still.
        Time.timeScale = 1;
    }
}
