/*
 * Marks a combo-mode run as completed once any OnComboChange reaches comboTarget. IsCompleted is
 * never set back to false here. MakeGameOver passes the request on to the gameplay manager.
 */
using UnityEngine;

public class ComboModeController : MonoBehaviour
{
    public ComboModeData ComboModeData = new ComboModeData();
    public bool IsCompleted;

    void Awake()
    {
        EventManager.Instance.AddListener<OnComboChange>(OnComboChange);
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnComboChange>(OnComboChange);
    }

    private void OnComboChange(OnComboChange e)
    {
        if (e.currentCombo >= ComboModeData.comboTarget) IsCompleted = true;
    }

    public void MakeGameOver()
    {
        Finder.Instance.gamePlayerManager.MakeGameOver();
    }
}
