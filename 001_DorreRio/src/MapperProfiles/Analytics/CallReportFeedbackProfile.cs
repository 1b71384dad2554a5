/*
 * Configures AutoMapper maps for call report feedback. Responses become entities and then DTOs,
 * and DTOs become create DTOs and then save requests.
 */
using System;
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Feedback;
using DorreRio.Models.Requests.Feedback;
using DorreRio.Models.Response.Feedback;

namespace DorreRio.MapperProfiles.Analytics
{
    public class CallReportFeedbackProfile : Profile
    {
        public CallReportFeedbackProfile()
        {
            CreateMap<CallReportFeedbackResponse, CallReportFeedbackEntity>();

            CreateMap<CallReportFeedbackEntity, CallReportFeedbackDto>();

            // Every mapping gives the new value a fresh random Guid, so mapping the same DTO twice
            // yields two different identifiers.
            CreateMap<CallReportFeedbackDto, FeedbackValueCreateDto>()
                .ForMember(dst => dst.FeedbackValueGuid, opts => opts.MapFrom(src => Guid.NewGuid()));

            CreateMap<FeedbackCreateDto, SaveFeedBackRequest>();

            // Copies the inner Value of Status into FeedbackValue, not the Status object itself.
            CreateMap<FeedbackValueCreateDto, SaveFeedbackValueRequest>()
                .ForMember(dst => dst.FeedbackValue, opts => opts.MapFrom(src => src.Status.Value));

            CreateMap<CallReportFeedbackValueResponse, CallReportFeedbackValueDto>();

            CreateMap<CallReportFeedbackListValueResponse, CallReportFeedbackListValueEntity>();

            CreateMap<CallReportFeedbackListValueEntity, CallReportFeedbackListValueDto>();
        }
    }
}
