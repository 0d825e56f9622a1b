/*
 * Declares the client login contract: its single member takes a LoginModel of credentials and
 * asynchronously returns a string.
 */
using eInspection.Client.Helper;
using eInspection.Shared.SharedModel;
using Microsoft.AspNetCore.Components.Authorization;
using Blazored.LocalStorage;
using System.Net.Http.Json;
using System.ComponentModel.DataAnnotations;
using Microsoft.JSInterop;

namespace eInspection.Client.Services.Interface
{   
    public interface IAuthenticationService
    {
        Task<String> Login(LoginModel loginCredentials);
    }
}
