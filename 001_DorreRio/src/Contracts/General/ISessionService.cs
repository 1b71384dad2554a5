/*
 * Declares the session state: the signed-in user, configuration and naming scheme, the API base
 * address and URI builders, plus refreshing from authentication data, ending the session and
 * logging out.
 */
using DorreRio.Models;
using DorreRio.Models.Dtos;
using System;
using System.Collections.Generic;

namespace DorreRio.Contracts.General
{
    public interface ISessionService
    {
        bool IsUserAuthenticated { get; }

        Uri ApiBaseUrl { get; }

        UserDto CurrentUser { get; set; }

        ApplicationConfigurationDto Configuration { get; set; }

        ApplicationNamingSchemeDto NamingScheme { get; set; }

        IEnumerable<CallReportLocationConfigurationDto> CallReportLocationConfiguration { get; set; }

        Uri GetApiUri(string path);

        Uri GetApiVNextUri(string path);

        void RefreshAuthenticationData(AuthenticationDto authentication);

        void DestroySession();

        void Logout();
    }
}
