/*
 * Registers AutoMapper maps that move expense data between server responses, local entities,
 * screen DTOs and save requests. Miscellaneous heads go from response to DTO to entity and back,
 * and the entity stores the icon colour as a hex string that is turned back into a Xamarin.Forms
 * colour on read. An expense DTO becomes a create DTO, and the create DTO is flattened into a save
 * request. Maps with no ForMember copy only properties whose names match. The miscellaneous item
 * request keeps only the file name of an attached image path.
 */
using System;
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Expense;
using DorreRio.Models.Requests.Expense;
using DorreRio.Models.Response;
using DorreRio.Models.Response.Expense;

namespace DorreRio.MapperProfiles
{
public class ExpenseProfile : Profile
    {
        public ExpenseProfile()
        {
            // Fully qualified because the imported Models.Response.Expense namespace has its own
            // MiscellaneousItemResponse, so the bare name would be ambiguous.
            CreateMap<Models.Response.MiscellaneousItemResponse, MiscellaneousHeadDto>()
               .ForMember(dst => dst.MiscellaneousItemGuid , opts => opts.MapFrom(src => src.Guid));


            // A new item's Amount starts from the head's DefaultAmount; the expense-side map
            // further down fills Amount from ExpenseAmount instead.
            CreateMap<MiscellaneousHeadDto, MiscellaneousItemCreateDto>()
                .ForMember(dst => dst.Amount, opts => opts.MapFrom(src => src.DefaultAmount));

            // Writes the colour as a hex string, and the reverse map just below parses it back
            // with Color.FromHex, so the two must keep the same format.
            CreateMap<MiscellaneousHeadDto , MiscellaneousItemEntity>()
                .ForMember(dst =>  dst.IconColor, opts => opts.MapFrom(src => src.IconColor.ToHex()));

            CreateMap<MiscellaneousItemEntity, MiscellaneousHeadDto> ()
                .ForMember(dst => dst.MiscellaneousItemGuid, opts => opts.MapFrom(src => src.Guid))
                .ForMember(dst => dst.IconColor, opts => opts.MapFrom(src => Xamarin.Forms.Color.FromHex(src.IconColor)));

            CreateMap<ExpenseCreateDto, SaveExpenseRequest>();

            CreateMap<ExpenseAmountDto, ExpenseFareCreateDto>();

            CreateMap<ExpenseDto, ExpenseCreateDto>()
                .ForMember(dst => dst.ExpenseGuid, opts => opts.MapFrom(src => src.TravellingExpenseGuid))
                .ForMember(dst => dst.VisitType, opts => opts.MapFrom(src => src.ExpenseType))
                .ForMember(dst => dst.ExpenseFare, opts => opts.MapFrom(src => src.ExpenseAmount));


            CreateMap<Models.Response.MiscellaneousItemResponse, MiscellaneousItemEntity>();

            // Lifts the nested area, visit type and fare values into the request's flat fields.
            // The fare names here are the reverse of the ExpenseFareResponse map at the end.
            // AutoMapper evaluates expression-based MapFrom lambdas null-safely, so a null
            // ExpenseArea leaves DistanceCode and Kilometer at their defaults.
            CreateMap<ExpenseCreateDto, SaveExpenseRequest>()
                .ForMember(dst => dst.DistanceCode, opts => opts.MapFrom(src => src.ExpenseArea.DistanceCode))
                .ForMember(dst => dst.Kilometer, opts => opts.MapFrom(src => src.ExpenseArea.Kilometers))
                .ForMember(dst => dst.VisitTypeCode , opts => opts.MapFrom(src => src.VisitType.VisitCode))
                .ForMember(dst => dst.DailyAllowanceAmount, opts => opts.MapFrom(src => src.ExpenseFare.Daily))
                .ForMember(dst => dst.ExternalStationAmount, opts => opts.MapFrom(src => src.ExpenseFare.ExStation))
                .ForMember(dst => dst.KilometerAmount, opts => opts.MapFrom(src => src.ExpenseFare.Fare))
                .ForMember(dst => dst.NightStayAmount, opts => opts.MapFrom(src => src.ExpenseFare.NightStay))
                .ForMember(dst => dst.TravellingExpenseGuid, opts =>   opts.MapFrom(src => src.ExpenseGuid));

            // Request 

            CreateMap<MiscellaneousItemCreateDto, SaveMiscellaneousItemsRequest>()
                 .ForMember(src => src.MiscellaneousItemGuid, opt => opt.MapFrom(src => src.MiscellaneousItemGuid))
                 .ForMember(src => src.ImageName, opt => opt.MapFrom(src => src.Image != null ? System.IO.Path.GetFileName(src.Image.ImagePath):null)); 

            CreateMap<Models.Response.Expense.MiscellaneousItemResponse, ExpenseMiscellaneousItemDto>();
                

            CreateMap<ExpenseMiscellaneousItemDto, MiscellaneousItemCreateDto>()
                .ForMember(dst => dst.Amount, opt => opt.MapFrom(src => src.ExpenseAmount));
            

            // Renames the server's fare amounts to the create DTO's short names, the reverse of
            // the fare part of the save-request map.
            CreateMap<ExpenseFareResponse, ExpenseFareCreateDto>()
                .ForMember(dst => dst.Daily, opt => opt.MapFrom(src => src.DailyAllowanceAmount))
                .ForMember(dst => dst.ExStation, opt => opt.MapFrom(src => src.ExternalStationAmount))
                .ForMember(dst => dst.Fare, opt => opt.MapFrom(src => src.KilometerAmount))
                .ForMember(dst => dst.NightStay, opt => opt.MapFrom(src => src.NightStayAmount));




        }
    }
}
