/*
 * Maps stored report entities to DTOs, either as metadata only or with the binary content encoded
 * as Base64 text.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;
using System;

namespace Bellavex.Restaurant.Business.Core.AutoMapper;

public class PelvetroReportsProfile : Profile
{
    public PelvetroReportsProfile()
    {

        CreateMap<PelvetroReports, PelvetroReportBaseDto>();
        // For example, a three-byte Content of 1, 2, 3 becomes the string AQID.
        CreateMap<PelvetroReports, PelvetroReportWithBase64ContentDto>()
            .ForMember(dest => dest.ContentBase64, opt => opt.MapFrom(src => Convert.ToBase64String(src.Content)));
    }
}
