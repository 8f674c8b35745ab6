/*
 * Two kinds of explorer tree node: Document is 0 and Folder is 1.
 */
namespace FenroNor.UIElements
{
    public enum TreeNodeExplorerType
    {
        Document = 0,
        Folder
    }
}
