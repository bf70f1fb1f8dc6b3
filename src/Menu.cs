using System.Collections.Generic;
using UnityEngine;

// A screen on the menu stack; the top one gets the back key.
public abstract class Menu : MonoBehaviour
{
    private static readonly List<Menu> stack = new List<Menu>();
    private static int backPressedFrame = -1;

    protected virtual bool IsDialog
    {
        get { return false; }
    }

    public virtual void OnBackPressed()
    {
    }

    public virtual void OnMenuBecameVisible()
    {
    }

    public virtual void OnMenuBecameInvisible()
    {
    }

    // The back key goes to the top screen, dialogs included, once a press.
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && backPressedFrame != Time.frameCount
            && stack.Count > 0 && stack[stack.Count - 1] == this)
        {
            backPressedFrame = Time.frameCount;
            OnBackPressed();
        }
    }

    private static Menu TopMenu()
    {
        stack.RemoveAll(m => m == null);
        return stack.FindLast(m => !m.IsDialog);
    }

    // A dialog opens over the menu below; another menu makes it invisible.
    protected static void Push(Menu menu)
    {
        stack.Remove(menu);
        Menu below = TopMenu();
        if (!menu.IsDialog && below != null)
            below.OnMenuBecameInvisible();

        stack.Add(menu);
        menu.gameObject.SetActive(true);
        menu.OnMenuBecameVisible();
    }

    protected static void Pop(Menu menu)
    {
        stack.Remove(menu);
        menu.gameObject.SetActive(false);

        Menu top = TopMenu();
        if (!menu.IsDialog && top != null)
            top.OnMenuBecameVisible();
    }
}
