using System.CodeDom.Compiler;
using DorreRio.Helpers;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Expense;
using DorreRio.ViewModels.Expense;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Expense
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\Expense\\ExpenseCreatePage.xaml")]
    public partial class ExpenseCreatePage : ContentPage
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ContentPage ExpenseCreateContentPage;

        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(ExpenseCreatePage));
            ExpenseCreateContentPage = this.FindByName<ContentPage>("ExpenseCreateContentPage");
        }
    }
}
