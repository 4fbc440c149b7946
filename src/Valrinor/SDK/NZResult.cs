/*
 * Carries the outcome of SDK calls as a plain int code and a description. Codes from the two enums
 * share one int space: both define Success as 200, the only value isSuccess accepts, and the typed
 * constructors just cast to int. The generic subclass adds a content payload and serializes all
 * three fields with Json.NET.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Valrinor.SDK
{
    /// <summary>
    /// Result codes the SDK reports by itself (the server's own codes come as they are).
    /// </summary>
    public enum NZResultCode
    {
        Success = 200,
        NotAuthenticated = 3002,
        InvalidParameter = 4000,
        Exception = 4001,
    }

    /// <summary>
    /// Outcome of an SDK call: a code (200 is success) and a description.
    /// </summary>
    public class NZResult
    {
        public enum ResultCode
        {
            Success = 200,
            ErrorNetwork = 1001,
            InvalidResponse = 2003,
        }

        public int code;
        public string description;

        public NZResult()
        {
            code = (int)ResultCode.Success;
            // The default constructor means success with an empty description, so an unset result
            // reads as isSuccess.
            description = string.Empty;
        }

        public NZResult(int code)
        {
            this.code = code;
            this.description = string.Empty;
        }

        public NZResult(int code, string description)
        {
            this.code = code;
            this.description = description;
        }

        public NZResult(ResultCode code) : this((int)code)
        {
        }

        public NZResult(ResultCode code, string description) : this((int)code, description)
        {
        }

        public NZResult(NZResultCode code) : this((int)code)
        {
        }

        public NZResult(NZResultCode code, string description) : this((int)code, description)
        {
        }

        public bool isSuccess
        {
            get { return code == (int)ResultCode.Success; }
        }

        public override string ToString()
        {
            // The text is built by hand: code 4000 with description "bad" gives
            // {"code":4000,"description":"bad"}.
            return "{" + string.Format("\"code\":{0},\"description\":\"{1}\"", code, description) + "}";
        }
    }

    /// <summary>
    /// A result that also carries the call's content.
    /// </summary>
    public class NZResult<T> : NZResult
    {
        public T content;

        public NZResult()
        {
        }

        public string AsJson(bool indented)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["code"] = code;
            dic["description"] = description;
            dic["content"] = content;
            // Json.NET serializes content by its runtime type, and a null content is written as
            // "content":null; indented changes only the layout.
            return JsonConvert.SerializeObject(dic, indented ? Formatting.Indented : Formatting.None);
        }

        public override string ToString()
        {
            return AsJson(false);
        }
    }
}
