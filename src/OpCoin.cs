/// <summary>
/// A gold amount and a ruby amount, as paid by quest claims and shown by bonus popups.
/// </summary>
public class OpCoin
{
    public int gold;
    public int ruby;

    public OpCoin(int gold, int ruby)
    {
        this.gold = gold;
        this.ruby = ruby;
    }
}
