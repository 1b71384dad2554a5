/*
 * Prepares the expense creation page: it fills an icon font list from name and font pairs and
 * binds the page to itself, next to fields for title, remarks, amount and editable items.
 */
using DorreRio.Controls;
using DorreRio.Models.Dtos.Expense;
using DorreRio.Services;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Expense
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpenseCreatePage : ContentPage
    {
        private List<IconFont> FontList = new List<IconFont>();

        private string miscellaneousTitle = "";
        private string Remarks = "";
        private double Amount=0.0;
        public List<MiscellaneousItemCreateDto> Misce_Amount_editable = new List<MiscellaneousItemCreateDto>();
        public ExpenseCreatePage()
        {
            // This runs before InitializeComponent, so the list already holds the fonts when the
            // XAML loads.
            FontList = IconFonts.FontNames.Select(x => new IconFont { Name = x.Key, Font = x.Value }).ToList();
            InitializeComponent();
            // XAML bindings resolve against this page's own members.
            BindingContext = this;
        }

    }
}
