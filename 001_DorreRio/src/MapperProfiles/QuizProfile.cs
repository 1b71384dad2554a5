/*
 * Maps quizzes both ways between entity and DTO, and from a server response to either. It also
 * maps the entity into a sync-up request, all by matching property names.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class QuizProfile : Profile
    {
        public QuizProfile()
        {
            CreateMap<QuizEntity, QuizDto>();
            CreateMap<QuizDto, QuizEntity>();

            CreateMap<QuizResponse, QuizEntity>();
            CreateMap<QuizResponse, QuizDto>();

            CreateMap<QuizEntity, QuizSyncUpRequest>();
        }
    }
}
