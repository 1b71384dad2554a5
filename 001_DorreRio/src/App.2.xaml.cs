using Xamarin.Forms;

namespace DorreRio
{
    public partial class App : Application
    {
    }
}
