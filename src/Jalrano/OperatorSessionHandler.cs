/*
 * Keeps the signed-in operator's record in the ASP.NET Core session as Base64-encoded JSON and
 * reads it back for the current request. AssignCurrentOperator stores it under a supplied token or
 * under "OperatorId" plus the account, and GetCurrent looks it up by the user's "token" claim,
 * else by "OperatorId" plus the "id" claim. Each read of Current or IsSystem decodes and
 * deserializes the entry again.
 */
using System;
using Microsoft.AspNetCore.Http;
using Jalrano.Json;
using Jalrano.Model;

namespace Jalrano
{
    public class OperatorSessionHandler : IOperatorHandler
    {
        private readonly IHttpContextAccessor _httpContextAccessor;
        public OperatorSessionHandler(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

        public OperatorModel Current => GetCurrent();
        
        /// <summary>
        /// Login state comes from the authenticated identity, not the session, so it can be true
        /// while GetCurrent throws for a missing session entry.
        /// </summary>
        public bool IsLoggedIn => GetLogin();
        
        public bool IsSystem=>GetCurrent().ISystem;
        
        public bool GetLogin()
        {
            var session = _httpContextAccessor.HttpContext.Session;
            return _httpContextAccessor.HttpContext.User.Identity.IsAuthenticated;
        }
        OperatorModel GetCurrent()
        {
            ISession? session = _httpContextAccessor.HttpContext.Session;
            string operatorId = _httpContextAccessor.HttpContext.User.FindFirst("id").Value;
            string? token = _httpContextAccessor.HttpContext.User.FindFirst("token")?.Value;
            string json; 
            // A non-empty token claim wins: claims id=7 and token=abc read key "abc", while id=7
            // alone reads "OperatorId7".
            if (string.IsNullOrEmpty(token))
            {
                if (session == null || session.GetString("OperatorId" + operatorId) == null)
                {
                    throw new InvalidOperationException("No user is currently logged in.");
                }

                json = session.GetString("OperatorId" + operatorId).FromBase64String();
            }
            else
            {
                if (session == null || session.GetString(token) == null)
                {
                    throw new InvalidOperationException("No user is currently logged in.");
                }

                json = session.GetString(token).FromBase64String();
            }
           
            return json.ToObject<OperatorModel>();
        }
        public void AssignCurrentOperator(OperatorModel model, string token = "")
        {
            ISession? session = _httpContextAccessor.HttpContext.Session;
            if (session == null)
            {
                throw new InvalidOperationException("No user is currently logged in.");
            }
            // An empty or omitted token stores the record under the account-based key.
            if (string.IsNullOrEmpty(token))
            {
                session.SetString("OperatorId" + model.Account, model.ToJson().ToBase64String());
            }
            else
            {
                session.SetString(token, model.ToJson().ToBase64String());
            }
            
        }
    }
}
