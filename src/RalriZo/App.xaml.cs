using System.Windows;

namespace RalriZo
{
    public partial class App : Application
    {
    }
}
