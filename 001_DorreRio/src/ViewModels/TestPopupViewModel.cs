/*
 * Declares an empty popup view model that adds nothing to PopupBaseViewModel.
 */
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.ViewModels.Base;

namespace DorreRio.ViewModels
{
    public class TestPopupViewModel : PopupBaseViewModel
    {
        public TestPopupViewModel()
        {
        }
    }
}
