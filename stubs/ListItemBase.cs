// Stand-in for the AddComponent list-view package (AddComponent): a list row.
namespace AddComponent
{
    public class ListItemBase : UnityEngine.MonoBehaviour
    {
        public int Index;
        public virtual void Refresh() { }
    }
}
