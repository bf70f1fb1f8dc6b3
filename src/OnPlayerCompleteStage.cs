/// <summary>
/// Stage-completion event; isHurt is passed through from GlobalEventsTrigger's caller.
/// </summary>
public class OnPlayerCompleteStage
{
    public bool isHurt;
}
