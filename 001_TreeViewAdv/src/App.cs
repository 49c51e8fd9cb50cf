using System.Windows;

namespace TreeViewAdv
{
    public partial class App : Application
    {
    }
}
