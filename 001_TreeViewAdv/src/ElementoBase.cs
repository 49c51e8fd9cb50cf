/*
 * Shared tree node; ToString yields Nombre, or null when unset.
 */
namespace TreeViewAdv
{
    public class ElementoBase
    {
        public string Nombre { get; set; }

        public override string ToString()
        {
            return Nombre;
        }
    }
}
