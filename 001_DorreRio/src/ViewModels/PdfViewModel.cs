/*
 * Lists the PDFs for one product code. The constructor resolves the repository and mapper from
 * AppContainer and starts the load, which maps the entities to DTOs and replaces the Pdfs
 * collection when done.
 */
using AutoMapper;
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Models.Dtos;
using DorreRio.Services;
using System.Collections.Generic;

namespace DorreRio.ViewModels
{
    public class PdfViewModel : BaseViewModel
    {
        public ObservableCollectionFast<PdfMediaDto> Pdfs { get; } = new ObservableCollectionFast<PdfMediaDto>();

        private readonly string _productCode;
        private readonly IPdfMediaRepository _pdfMediaRepository;
        private readonly IMapper _mapper;

        public PdfViewModel(string productCode,
            INavigationService navigationService)
            : base(navigationService)
        {
            this.Title = "PDF List";
            this._productCode = productCode;
            this._pdfMediaRepository = AppContainer.Resolve<IPdfMediaRepository>();
            this._mapper = AppContainer.Resolve<IMapper>();
            // Not awaited; the constructor returns before the list is filled.
            InitializeAsyncData();
        }

        /// <summary>
        /// Replaces the whole collection, so it shows exactly the repository's result for this
        /// product.
        /// </summary>
        private async void InitializeAsyncData()
        {
            var collection = await this._pdfMediaRepository.GetAllPdfForProductAsync(this._productCode);
            var dtoCollection = this._mapper.Map<IEnumerable<PdfMediaDto>>(collection);
            this.Pdfs.Reset(dtoCollection);
        }
    }
}
