/// <summary>
/// A menu base whose IsDialog is true for every subclass.
/// </summary>
public abstract class Dialog<T> : Menu<T> where T : Dialog<T>
{
    protected override bool IsDialog
    {
        get { return true; }
    }
}
