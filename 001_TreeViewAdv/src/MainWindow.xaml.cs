using Syncfusion.Windows.Tools.Controls;
using System.Collections.ObjectModel;
using System.Windows;

namespace TreeViewAdv
{
    /// <summary>
    /// Lógica de interacción para MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set as DataContext so the tree's Datos binding resolves to this instance.
        /// </summary>
        ModeloVista modeloVista = new ModeloVista();

        public MainWindow()
        {
            InitializeComponent();

            // Assigned before filling Datos; the added items still reach the tree through
            // collection notifications.
            this.DataContext = modeloVista;

            ElementoUniverso uni = new ElementoUniverso { Nombre = "Level 1" };
            ElementoFuente normal1 = new ElementoFuente { Nombre = "Level 1.1" };
            ElementoFuente normal2 = new ElementoFuente { Nombre = "Level 1.2" };
            ElementoIndicador indicador1 = new ElementoIndicador { Nombre = "Level 1.1.1" };
            normal1.Indicadores.Add(indicador1);
            uni.Fuentes.Add(normal1);
            uni.Fuentes.Add(normal2);
            modeloVista.Datos.Add(uni);
            modeloVista.ElementoSeleccionado = uni;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Clear the current selection in the tree.
            Arbol.ClearSelection();

            // Add a new item to our data collection.  The add will trigger an update to the UI.
            ObservableCollection<ElementoFuente> lista = ((ElementoUniverso)modeloVista.Datos[0]).Fuentes;
            // Name follows the count before adding: with two sources, the new one is "Level 1.3".
            ElementoFuente fuente = new ElementoFuente { Nombre = $"Level 1.{lista.Count + 1}" };
            lista.Add(fuente);

            // Select our item.
            modeloVista.ElementoSeleccionado = fuente;
        }

        /// <summary>
        /// Assumes Datos[0] is an ElementoUniverso with at least one source, otherwise the cast or
        /// index throws.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Clear the current selection in the tree.
            Arbol.ClearSelection();

            // Add a new item to our data collection.  The add will trigger an update to the UI.
            ObservableCollection<ElementoIndicador> lista = ((ElementoUniverso)modeloVista.Datos[0]).Fuentes[0].Indicadores;
            // With one indicator present, the new one is named "Level 1.1.2".
            ElementoIndicador indicador = new ElementoIndicador { Nombre = $"Level 1.1.{lista.Count + 1}" };
            lista.Add(indicador);

            // Select our item.
            modeloVista.ElementoSeleccionado = indicador;
        }
    }
}
