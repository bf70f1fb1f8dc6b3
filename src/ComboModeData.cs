using System;

[Serializable]
public class ComboModeData
{
    // Bonus paid when the run reaches comboTarget and clears its waves.
    public int TotalGold = 500;
    public int comboTarget = 10;
}
