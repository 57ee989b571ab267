/*
 * Holds request settings for the web calls and two helpers that turn arguments into name/value
 * dictionaries. GetFullUrl joins the Host with a relative url. The write-only Format and
 * Serializer setters each fill two paired properties.
 */
using System;
using Velroren.AvocetVM.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Velroren.AvocetVM.Web
{
    public static class To
    {
        /// <summary>
        /// Reads every public property of args through its getter, keyed by property name, and
        /// stores an empty string when a getter returns null. For example, new { a = 1, b =
        /// (string)null } gives a = 1 and b = "". A null args throws at GetType.
        /// </summary>
        public static Dictionary<string, object> Dict(object args)
        {
            return args.GetType()
                .GetProperties()
                .Select(x => x)
                .ToDictionary(x => x.Name,
                x => (x.GetGetMethod().Invoke(args, null)) != null ? x.GetGetMethod().Invoke(args, null) : "");
        }

        /// <summary>
        /// Each key is the lambda's parameter name, and each value is what the lambda returns when
        /// called with null, so Dict(id =&gt; 5) gives id = 5. The lambda must not use its
        /// argument, and a repeated name keeps the last value.
        /// </summary>
        public static Dictionary<String, Object> Dict(params Func<object, Object>[] args)
        {
            var dict = new Dictionary<String, Object>();
            foreach (var arg in args)
            {
                var paramName = arg.Method.GetParameters()[0].Name;
                var value = arg.Invoke(null);
                dict[paramName] = value;
            }

            return dict;
        }
    }

	public class ServiceRequestConfig
	{

		public string Host { get; set; }

		public string Format 
		{
			set
			{
				this.ContentType = value;
				this.AcceptType = value;
			}
		}

		public string ContentType { get; set; }

		public string AcceptType { get; set; }

		public string Method { get; set; }

		public bool UseDefaultCredentials { get; set; } 

		public string AppId { get; set; }

		public string VmAuthHeader { get; set; }

        public string AdalToken { get; set; }

		public ISerializer Serializer 
		{
			set
			{
                this.RequestSerializer = value;
                this.ResponseSerializer = value;
			}
		}

		public ISerializer RequestSerializer { get; set; }

		public ISerializer ResponseSerializer { get; set; }

		public IClientParameterEncoder ParamEncoder { get; set; }

		public IClientResponseDecoder ResponseDecoder { get; set; }

		public string GetFullUrl(string url)
		{
			var ret = string.Empty;
			if (this.Host.EndsWith("/"))
			{
				ret = this.Host;
			}
			else
			{
				ret = this.Host + "/";
			}
			var temp = string.Empty;
			if (!string.IsNullOrEmpty(url))
			{
				if (url.StartsWith("~"))
				{
					temp = url.Substring(1);
				}
				else
				{
					temp = url;
				}
				if (temp.StartsWith("/"))
				{
					temp = temp.Substring(1);
				}
			}
			ret += temp;
			return ret;
		}

        /// <summary>
        /// Makes a shallow copy, so the serializer, encoder and decoder objects stay shared with
        /// the original. Format and Serializer need no copying because they only write into the
        /// copied fields.
        /// </summary>
        public ServiceRequestConfig Clone()
        {
            return new ServiceRequestConfig
            {
                Host = this.Host,
                AcceptType = this.AcceptType,
                AppId = this.AppId,
                ContentType = this.ContentType,
                Method = this.Method,
                UseDefaultCredentials = this.UseDefaultCredentials,
                AdalToken = this.AdalToken,
                ParamEncoder = this.ParamEncoder,
                ResponseDecoder = this.ResponseDecoder,
                RequestSerializer = this.RequestSerializer,
                ResponseSerializer = this.ResponseSerializer,
                VmAuthHeader = this.VmAuthHeader
            };
        }
	}
}
