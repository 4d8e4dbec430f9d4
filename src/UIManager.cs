using UnityEngine;

/// <summary>
/// Counts the run's packs and yogurt and shows them on the gameplay HUD.
/// </summary>
public class UIManager : MonoBehaviour
{
    public int packsCount;
    public int yogurtCount;

    private GamePlay_UI gamePlayUI;

    /// <summary>
    /// Called each time GameOn is set, after the HUD has been created.
    /// </summary>
    public void lateStart()
    {
        ShowCounts();
    }

    public void AddCoin(int amount, ObjectType type)
    {
        if (type == ObjectType.Yogurt)
        {
            yogurtCount += amount;
        }
        else
        {
            packsCount += amount;
        }
        ShowCounts();
    }

    void ShowCounts()
    {
        if (gamePlayUI == null)
        {
            gamePlayUI = ServiceLocator.GetService<GamePlay_UI>();
        }
        if (gamePlayUI != null)
        {
            gamePlayUI.packsCountText.text = packsCount.ToString();
            gamePlayUI.yogurtCountText.text = yogurtCount.ToString();
        }
    }
}
