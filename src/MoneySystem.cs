/// <summary>
/// Keeps the player's gold and ruby balances in player prefs and spends them through withdraw
/// methods that report back with a Response carrying a status code. Each withdraw reads the balance
/// first. If the request exceeds it, the method reports not-enough and changes nothing. Otherwise
/// it subtracts by adding a negative amount and reports success. The callbacks run synchronously
/// before the method returns, and the message is always empty here.
/// </summary>
public class Response
{
    public int status;
    public string message;

    public Response(int status, string message)
    {
        this.status = status;
        this.message = message;
    }
}

public class MoneySystem
{
    /// <summary>
    /// Status codes placed in Response.status.
    /// </summary>
    public const int STATUS_SUCCESS = 0;
    public const int STATUS_NOT_ENOUGH = 1;
    public const int STATUS_FAILED = 2;

    private static MoneySystem instance;
    public static MoneySystem Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MoneySystem();
            }
            return instance;
        }
    }

    public void AddGolds(int amounts)
    {
        PlayerPrefsManager.AddGolds(amounts);
    }

    public void AddRubys(int amounts)
    {
        PlayerPrefsManager.AddRubys(amounts);
    }

    public void AddOpCoin(OpCoin opCoin)
    {
        // A null coin is ignored, and only positive parts are credited, so a negative gold or ruby
        // value here never lowers a balance.
        if (opCoin == null) return;

        if (opCoin.gold > 0)
        {
            PlayerPrefsManager.AddGolds(opCoin.gold);
        }

        if (opCoin.ruby > 0)
        {
            PlayerPrefsManager.AddRubys(opCoin.ruby);
        }
    }

    public int GetCurrentGolds()
    {
        return PlayerPrefsManager.GetGolds();
    }

    public int GetCurrentRubys()
    {
        return PlayerPrefsManager.GetRubys();
    }

    public void WithdrawGolds(int amount, System.Action<Response> OnWithdrawCompleted)
    {
        int currentGolds = GetCurrentGolds();

        // Spending exactly the balance is allowed: 300 gold minus 300 leaves 0, while a request
        // for 301 reports not enough.
        if (amount > currentGolds)
        {
            if (OnWithdrawCompleted != null)
                OnWithdrawCompleted(new Response(STATUS_NOT_ENOUGH, string.Empty));

            return;
        }

        PlayerPrefsManager.AddGolds(-amount);

        if (OnWithdrawCompleted != null)
            OnWithdrawCompleted(new Response(STATUS_SUCCESS, string.Empty));
    }

    public void WithdrawRubys(int amount, System.Action<Response> OnWithdrawCompleted)
    {
        int currentRubys = GetCurrentRubys();

        if (amount > currentRubys)
        {
            if (OnWithdrawCompleted != null)
                OnWithdrawCompleted(new Response(STATUS_NOT_ENOUGH, string.Empty));

            return;
        }

        PlayerPrefsManager.AddRubys(-amount);

        if (OnWithdrawCompleted != null)
            OnWithdrawCompleted(new Response(STATUS_SUCCESS, string.Empty));
    }

    public void WithdrawOpCoin(OpCoin opCoin, System.Action<Response> OnWithdrawCompleted)
    {
        int currentGolds = GetCurrentGolds();
        int currentRubys = GetCurrentRubys();

        // Both currencies are checked before either is deducted, so a shortfall in one leaves both
        // balances unchanged.
        if (opCoin.gold > currentGolds || opCoin.ruby > currentRubys)
        {
            if (OnWithdrawCompleted != null)
                OnWithdrawCompleted(new Response(STATUS_NOT_ENOUGH, string.Empty));

            return;
        }

        PlayerPrefsManager.AddGolds(-opCoin.gold);
        PlayerPrefsManager.AddRubys(-opCoin.ruby);

        if (OnWithdrawCompleted != null)
            OnWithdrawCompleted(new Response(STATUS_SUCCESS, string.Empty));
    }
}
