/*
 * Holds the root tree items and the selected item, and notifies listeners whenever the selection
 * is assigned.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace TreeViewAdv
{
    public class ModeloVista : INotifyPropertyChanged
    {
        private ElementoBase elementoSeleccionado = null;
        public ElementoBase ElementoSeleccionado
        {
            get { return elementoSeleccionado; }
            set
            {
                elementoSeleccionado = value;
                // Fires on every set, even when the value is unchanged, so the bound selection
                // always refreshes.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ElementoSeleccionado)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<ElementoBase> Datos { get; } = new ObservableCollection<ElementoBase>();
    }
}
