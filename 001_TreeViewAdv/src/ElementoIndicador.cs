/*
 * Leaf tree level, adding no members or children to ElementoBase.
 */
namespace TreeViewAdv
{
    public class ElementoIndicador : ElementoBase
    {
    }
}
