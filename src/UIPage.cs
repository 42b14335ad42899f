using UnityEngine;

public class UIPage : MonoBehaviour
{
    public bool Visible { get; private set; }

    // The frame it opened in: pages opened along with it (the shop opens the inventory) close with it.
    public int openedFrame;

    public virtual void Open()
    {
        Visible = true;
        openedFrame = Time.frameCount;
        gameObject.SetActive(true);
        UIController.instance.openPages.Remove(this);
        UIController.instance.openPages.Add(this);
    }

    public virtual void Close()
    {
        Visible = false;
        gameObject.SetActive(false);
        UIController.instance.openPages.Remove(this);
    }

    // Something new on the page (GachaponManager after a roll): the menu opens to show its badge.
    public void Notify()
    {
        UIController.instance.OpenMenu();
    }
}
