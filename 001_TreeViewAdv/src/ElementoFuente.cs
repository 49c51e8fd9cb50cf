/*
 * Middle tree level; its indicator collection raises change notifications on add.
 */
using System.Collections.ObjectModel;

namespace TreeViewAdv
{
    public class ElementoFuente : ElementoBase
    {
        public ObservableCollection<ElementoIndicador> Indicadores { get; } = new ObservableCollection<ElementoIndicador>();
    }
}
