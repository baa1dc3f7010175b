/*
 * Builds the registration-complete analytics event. The constructor stores the form fields, and
 * body serializes them as JSON together with device, client and time data. The message is sent as
 * a POST to mgr.URL plus "exitRegistration".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using solnerex.core.account;
using solnerex.core.device;
using solnerex.core.platform.json;

namespace phoenix.analytics.messages {
    // fired on registration complete
    internal class AnalyticsExitRegistration : IAnalyticsMessage
    {
        string Username;
        string FirstName;
        string LastName;
        string Email;
        string Language;

        public AnalyticsExitRegistration(string username, string firstName, string lastName, string email , string language)
        {
            Username = username;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Language = language;
        }

        public override string url(AnalyticsManager mgr) {
          return mgr.URL + "exitRegistration";
        }

        public override string body(AnalyticsManager mgr) {
          // Password and PasswordConfirmation carry true rather than text, so no password goes out
          // in this message. EmailConfirmation repeats Email, and CountryCode and the security
          // question fields are empty strings. IsCoppaCompliant and OptInOffers are always true.
          // deviceID is URL-escaped even though it sits inside JSON.
          Dictionary<string, object> jsonObj = new Dictionary<string, object> {
            { "deviceID", WWW.EscapeURL(DeviceUniqueIdentifier.ID) },
            { "form", new Dictionary<string, object> {
                  { "Username", Username },
                  { "FirstName", FirstName },
                  { "LastName", LastName },
                  { "Password", true },
                  { "PasswordConfirmation", true },
                  { "Email", Email },
                  { "EmailConfirmation", Email },
                  { "IsCoppaCompliant", true },
                  { "CountryCode", "" },
                  { "Language", Language },
                  { "OptInOffers", true },
                  {"SecurityQuestion", "" },
                  {"SecurityQuestionAnswer", "" }
                }
            },
            { "clientVersion", "1.15.1.2499" },
            { "clientPlatform", Application.platform },
            { "timestamp", UnixTimeUtil.ToUnixTimeMilliseconds(System.DateTime.Now) }
          };

          // The serialized body, names and email included, is written to the Unity log before it
          // is returned.
          string json = JsonHelper.SerializeApi(jsonObj);
          Debug.Log("AnalyticsExitRegistration.body: " + json);
          return json;
        }

        public override bool usePost(){
          return true;
        }
    }
}
