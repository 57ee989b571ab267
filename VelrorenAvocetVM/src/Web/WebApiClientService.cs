/*
 * Process-wide static holder of one WebApiClient and the settings it was built from: host, URI
 * prefixes, SSL flag, auth info, swagger model and remembered login details. Initialize builds a
 * cookie-aware client and fetches auth info anonymously when none is cached. Login rebuilds the
 * client with Windows or Azure AD credentials chosen by that info. CallMethodAs initializes on
 * demand and, on HTTP 401, logs in again and retries once. Only Initialize is guarded by the
 * semaphore.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Velroren.AvocetVM.BusinessInvoker;          
using Velroren.AvocetVM.Scripting;
using Velroren.AvocetVM.Serialization;
using Velroren.AvocetVM.Utilities;                   
using Newtonsoft.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using System.Net;



namespace Velroren.AvocetVM.Web
{
	public static class WebApiClientService
	{
		/// <summary>
		/// Public and writable; Initialize and SetUriPrefix overwrite the prefixes only with
		/// non-empty values, and GetAuthInfo reads the current prefix on each use.
		/// </summary>
		public static string AvocetUriPrefix = "/avocet/v1";
		public static string AvocetMobileUriPrefix = "/avocet/mobile/v1";
		static string GetAuthInfo { get { return AvocetUriPrefix + "/Authentication/AuthenticationInfo"; } }
		private const string WindowsAuthentication = "Windows";
		private const string AzureADAuthentication = "AzureAD";
		static readonly TimeSpan RequestTimeout = TimeSpan.FromMinutes(2);
		static string _hostName = null;
		static string _appId = null;
		static string _userName = null;
		static string _password = null;
		static bool _loginCompleted = false; // Avoids ObjectDisposedException while logging in
		static SwaggerModel _swaggerModel = null;
		static AuthenticationInfo _authInfo;
		static WebApiClient _webApiClient = null;
		/// <summary>
		/// One-slot semaphore that makes concurrent Initialize calls run one at a time.
		/// </summary>
		private static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
		static bool _enforceSSLCheck = true;

		/// <summary>
		/// A null serverUrl is read from storage under ServerUrl; the swagger and auth arguments
		/// replace the cached values only when non-null, so passing nulls keeps earlier ones.
		/// </summary>
		public static async Task Initialize(string serverUrl = null, SwaggerModel swaggerModel = null, AuthenticationInfo authInfo = null, string avocetUriPrefix = "", string avocetMobileUriPrefix = "" ,bool EnforceSSLCheck = true)
		{
			try
			{
				await _semaphore.WaitAsync().ConfigureAwait(false);
				if (serverUrl == null)
				{
					// Get from storage
					serverUrl = StorageUtils.LoadString("ServerUrl");
				}
				if (!String.IsNullOrEmpty(avocetUriPrefix))
				{
					AvocetUriPrefix = avocetUriPrefix;
				}
				if (!String.IsNullOrEmpty(avocetMobileUriPrefix))
				{
					AvocetMobileUriPrefix = avocetMobileUriPrefix;
				}
				if (swaggerModel != null)
				{
					_swaggerModel = swaggerModel;
				}
				if (authInfo != null)
				{
					_authInfo = authInfo;
				}
				_hostName = serverUrl;

				_enforceSSLCheck = EnforceSSLCheck;

				// The old client is disposed before the replacement is assigned, so a caller still
				// holding it from the WebApiClient property holds a disposed object.
				if (_webApiClient != null)
				{
					_webApiClient.Dispose();
				}

				HttpClientHandler handler = new HttpClientHandler() { CookieContainer = new CookieContainer() };

				if (!_enforceSSLCheck)
				{
					WebApiClient.DisableCertificateValidation(handler);
				}

				_webApiClient = new WebApiClient(_hostName, new HttpClient(handler), _enforceSSLCheck);

				// Runs once the new client exists and hands it the cached swagger model and auth
				// info.
				InitWebApiClient();

				// Load webApiswagger and DO NOT do a login (to avoid overhead)
				// Use login will be done when calling CallMethodAs
				if (_authInfo == null)
				{
					// Called with needAuthentication false; the auth type returned here decides
					// which branch Login takes.
					_authInfo = await _webApiClient.CallMethodAs<AuthenticationInfo>(GetAuthInfo, needAuthentication: false).ConfigureAwait(false);
				}
			}
			finally
			{
				// Released in finally so that a failure in the storage read, client setup or auth
				// request does not block later Initialize calls.
				_semaphore.Release();
			}
		}

		/// <summary>
		/// Clears both caches, so the next Initialize, Login or CallMethodAs fetches auth info
		/// again; the current client keeps what it was given.
		/// </summary>
		public static void ResetAuthInfoAndSwaggerModel()
		{
			_authInfo = null;
			_swaggerModel = null;
		}

		public static void SetUriPrefix(string avocetUriPrefix, string avocetMobileUriPrefix)
		{
			if (!String.IsNullOrEmpty(avocetUriPrefix))
			{
				AvocetUriPrefix = avocetUriPrefix;
			}
			if (!String.IsNullOrEmpty(avocetMobileUriPrefix))
			{
				AvocetMobileUriPrefix = avocetMobileUriPrefix;
			}
		}

		public static String ServerUrl
		{
			get { return _hostName; }
		}

		private static void InitWebApiClient()
		{
			if (_swaggerModel != null)
			{
				_webApiClient.SetSwagger(_swaggerModel);
			}
			if (_authInfo != null)
			{
				_webApiClient.SetAuthenticationInfo(_authInfo);
			}
		}

		public static void SetLoginInfo(string appId, string userName = null, string password = null)
		{
			_appId = appId;
			_userName = userName;
			_password = password;
		}

		public static async Task Login(string appId, string userName = null, string password = null, bool enforceSSLCheck = true)
		{
			HttpClient httpClient = null;

			if (_authInfo == null)
			{
				await Initialize(null, null, null, "", "", enforceSSLCheck).ConfigureAwait(false);
			}

			if (_authInfo.Type == WindowsAuthentication)
			{
				// Check credential
				if (!String.IsNullOrEmpty(userName) && !String.IsNullOrEmpty(password))
				{
					// Builds a Basic header from user:password. Only this branch takes the
					// enforceSSLCheck argument; the other branches keep the value already stored.
					string authInformation = Convert.ToBase64String(Encoding.ASCII.GetBytes(userName + ":" + password));

					HttpClientHandler handler = new HttpClientHandler() { CookieContainer = new CookieContainer() };
					_enforceSSLCheck = enforceSSLCheck;
					if (!_enforceSSLCheck)
					{
						WebApiClient.DisableCertificateValidation(handler);
					}
					httpClient = new HttpClient(handler);
					httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authInformation);
				}
				else
				{
					// Use the Authentication by the application
					HttpClientHandler handler = new HttpClientHandler() { CookieContainer = new CookieContainer(), UseDefaultCredentials = true };
					if (!_enforceSSLCheck)
					{
						WebApiClient.DisableCertificateValidation(handler);
					}
					httpClient = new HttpClient(handler);
					
				}
			}
			else if (_authInfo.Type == AzureADAuthentication)
			{
                // The tenant from the auth info forms the authority, userName and password serve
                // as client id and secret, and the token is requested for the audience.
                var adClient = new AuthenticationContext(string.Format("https://login.windows.net/{0}", _authInfo.Tenant));
                AuthenticationResult result = await adClient.AcquireTokenAsync(_authInfo.Audience, new ClientCredential(userName, password)).ConfigureAwait(false);
                if (!String.IsNullOrEmpty(result.AccessToken))
                {
                     HttpClientHandler handler = new HttpClientHandler() { CookieContainer = new CookieContainer(), UseDefaultCredentials = true };
                     if (!_enforceSSLCheck)
                     {
                          WebApiClient.DisableCertificateValidation(handler);
                     }
                     httpClient = new HttpClient(handler);
                     httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", result.AccessToken);
                }
			}
			httpClient.Timeout = RequestTimeout;

			if (_webApiClient != null)
			{
				// The swagger model is taken from the old client before it is disposed, so
				// InitWebApiClient can pass it to the new one.
				_swaggerModel = _webApiClient.SwaggerModel;
				_webApiClient.Dispose();
			}
			_webApiClient = new WebApiClient(_hostName, httpClient, _enforceSSLCheck);
			InitWebApiClient();

			await _webApiClient.Login(appId).ConfigureAwait(false);
			// Set only after the server login succeeds; CallMethodAs then re-logs in through the
			// client instead of rebuilding it.
			_loginCompleted = true;
			SetLoginInfo(appId, userName, password);
		}

		public static WebApiClient WebApiClient
		{
			get { return _webApiClient; }
		}

		/// <summary>
		/// Initializes lazily with SSL checks on, then forwards the call. On Unauthorized with a
		/// remembered appId it logs in again, through the client if a login completed and through a
		/// full Login with remembered credentials otherwise, then retries once; a failure of that
		/// retry propagates.
		/// </summary>
		public static async Task<T> CallMethodAs<T>(
			string path,
			Dictionary<string, object> data = null,
			HttpMethod useMethod = null,
			string contentType = "application/json",
			string accept = "application/json",
			bool needAuthentication = true)
		{
			try
			{
				T result = default(T);
				try
				{
					if (_webApiClient == null || _authInfo == null)
					{
						await Initialize(null, null, null, "", "", true).ConfigureAwait(false);
					}

					result = await _webApiClient.CallMethodAs<T>(path, data, useMethod, contentType, accept, needAuthentication).ConfigureAwait(false);
				}
				catch (HttpResultException result_ex)
				{
					// Call login again if not authorize
					if (result_ex.StatusCode == HttpStatusCode.Unauthorized && !String.IsNullOrEmpty(_appId))
					{
						if (_loginCompleted)
						{
							// Try to call login again
							await _webApiClient.Login(_appId).ConfigureAwait(false);
						}
						else
						{
							await Login(_appId,_userName,_password,true);
						}
						result = await _webApiClient.CallMethodAs<T>(path, data, useMethod, contentType, accept, needAuthentication).ConfigureAwait(false);
					}
					else
					{
						throw result_ex;
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
