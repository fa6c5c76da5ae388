/*
 * Command that unboxes its argument as an int id, tells the friend panel given at construction to
 * close that item, then returns the base result.
 */
using UnityEngine;
using LANVAREX;


public class FriendItemCloseCommand : Command
{
    private UIFriendPanel friendPanel;

    public FriendItemCloseCommand(UIFriendPanel panelFriend)
    {
        if (panelFriend != null)
        {
            friendPanel = panelFriend;
        }
    }

    public override bool Excute(System.Object arg)
    {
        int id = (int)arg;

        friendPanel.CloseFriendItem(id);

        return base.Excute(arg);
    }
}
