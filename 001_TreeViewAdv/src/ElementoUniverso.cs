/*
 * Top tree level; its getter-only Fuentes collection is never replaced.
 */
using System.Collections.ObjectModel;

namespace TreeViewAdv
{
    public class ElementoUniverso : ElementoBase
    {
        public ObservableCollection<ElementoFuente> Fuentes { get; } = new ObservableCollection<ElementoFuente>();
    }
}
