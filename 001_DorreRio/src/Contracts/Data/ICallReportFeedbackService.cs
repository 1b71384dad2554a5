/*
 * Contract for reading feedback definitions and list values, reading stored values for a
 * field-force email and level code, and saving new feedback, with a bool result for the save.
 */
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Feedback;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data
{
    public interface ICallReportFeedbackService
    {
        Task<IEnumerable<CallReportFeedbackDto>> GetAllFeedbacksAsync();

        Task<bool> SaveFeedbackAsync(FeedbackCreateDto feedbackCreateDto);

        Task<IEnumerable<CallReportFeedbackValueDto>> GetFeedbackValuesAsync(string fieldForceEmail, string levelCode);

        Task<IEnumerable<CallReportFeedbackListValueDto>> GetFeedbackListValuesAsync();
    }
}
