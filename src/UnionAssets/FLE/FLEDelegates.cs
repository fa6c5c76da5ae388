/*
 * Declares two callback delegates: one with no arguments and one receiving a CEvent.
 */
namespace UnionAssets.FLE
{
    public delegate void EventHandlerFunction();
    public delegate void DataEventHandlerFunction (CEvent e);
}
