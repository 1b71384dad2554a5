/*
 * Shows the details of one reported doctor call for one product: the call record itself plus four
 * looked-up names. The product name becomes the title. InitializeAsync starts four repository
 * lookups, by remark, senior-accompanied, gimmick and academic id, and returns at once without
 * waiting for them. Each lookup fills its own bindable string when it finishes, so the labels can
 * appear in any order after the page shows.
 */
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.QueryResults;
using System;
using System.Threading.Tasks;

namespace DorreRio.ViewModels.Analytics
{
    public class AnalyticReportedDoctorDetailViewModel : BaseViewModel
    {
        private DoctorCallReportDto sample;
        /// <summary>
        /// These four strings stay null until their lookups finish, and then hold either a name or
        /// "--".
        /// </summary>
        private string seniorAccompained, academics, gimmick, remarks;

        private readonly ProductDto _product;
        private readonly IAcademicRepository _academicRepository;
        private readonly IGimmickRepository _gimmickRepository;
        private readonly ISeniorAccompaniedRepository _seniorAccompaniedRepository;
        private readonly IRemarkRepository _remarkRepository;

        //Field
        public DoctorCallReportDto Sample
        {
            get => sample;
            set => SetProperty(ref sample, value);
        }

        public string SeniorAccompained
        {
            get => seniorAccompained;
            set => SetProperty(ref seniorAccompained, value);
        }

        public string Academics
        {
            get => academics;
            set => SetProperty(ref academics, value);
        }

        public string Gimmick
        {
            get => gimmick;
            set => SetProperty(ref gimmick, value);
        }

        public string Remarks
        {
            get => remarks;
            set => SetProperty(ref remarks, value);
        }

        public AnalyticReportedDoctorDetailViewModel
        (
            DoctorCallReportDto sample,
            ProductDto product,
            IAcademicRepository academicRepository,
            IGimmickRepository gimmickRepository,
            ISeniorAccompaniedRepository seniorAccompaniedRepository,
            IRemarkRepository remarkRepository,
            INavigationService navigationService
        ) : base(navigationService)
        {
            Sample = sample;
            _product = product;
            _academicRepository = academicRepository;
            _gimmickRepository = gimmickRepository;
            _seniorAccompaniedRepository = seniorAccompaniedRepository;
            _remarkRepository = remarkRepository;

            // The product must not be null, because its name is read here during construction.
            Title = _product.Name;
        }

        public override Task InitializeAsync()
        {
            // The four lookups are started without awaiting and run at the same time. The returned
            // completed task does not mean the labels are filled.
            InitializeRemarkAsync();
            InitializeSeniorAccompaniedAsync();
            InitializeGimmickAsync();
            InitializeAcademicAsync();

            return Task.CompletedTask;
        }

        private async Task InitializeRemarkAsync()
        {
            // ConfigureAwait(true) resumes on the calling context, so the bindable property set
            // below raises its change there.
            var remarkResult = await _remarkRepository.GetByCodeAsync(Sample.RemarksId).ConfigureAwait(true);
            // When the repository finds no record for the id, the label shows "--", and the other
            // three lookups follow the same rule.
            Remarks = remarkResult?.Remark ?? "--";
        }

        private async Task InitializeSeniorAccompaniedAsync()
        {
            var seniorResult = await _seniorAccompaniedRepository.GetByCodeAsync(Sample.SeniorAccompaniedId).ConfigureAwait(true);
            SeniorAccompained = seniorResult?.SeniorAccompaniedName ?? "--";
        }
        
        private async Task InitializeGimmickAsync()
        {
            var gimmickResult = await _gimmickRepository.GetByCodeAsync(Sample.GimmickId).ConfigureAwait(true);
            Gimmick = gimmickResult?.Name ?? "--";
        }
        
        private async Task InitializeAcademicAsync()
        {
            var academicResult = await _academicRepository.GetByCodeAsync(Sample.AcademicId).ConfigureAwait(true);
            Academics = academicResult?.Name ?? "--";
        }
    }
}
