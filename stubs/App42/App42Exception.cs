// Stands in for the App42 SDK's exception types (com.shephertz.app42.paas.sdk.csharp): the failures
// a service reports through App42CallBack.OnException. The codes are this stand-in's own.
using System;

namespace com.shephertz.app42.paas.sdk.csharp
{
    /// <summary>Error codes this stand-in answers with (HTTP code + application code).</summary>
    public static class App42ErrorCodes
    {
        public const int HttpBadRequest = 400;
        public const int HttpNotFound = 404;
        public const int HttpServerError = 500;

        public const int BadParameter = 1400;          // null / empty argument
        public const int ServerError = 1500;           // the store file could not be read or written
        public const int UserNotFound = 2000;
        public const int UserAlreadyExists = 2001;
        public const int EmailAlreadyExists = 2002;
        public const int DocumentNotFound = 2100;
        public const int InvalidJson = 2101;
        public const int FileNotFound = 2200;
        public const int GiftRequestNotFound = 2300;
        public const int GiftRequestNotForUser = 2301;
        public const int GiftRequestAlreadyAccepted = 2302;
        public const int NotEnoughGifts = 2303;
        public const int FacebookTokenNotFound = 2400;
    }

    public class App42Exception : Exception
    {
        public int HttpErrorCode { get; private set; }
        public int AppErrorCode { get; private set; }

        public App42Exception(string message, int httpErrorCode, int appErrorCode)
            : base(message)
        {
            HttpErrorCode = httpErrorCode;
            AppErrorCode = appErrorCode;
        }

        public App42Exception(string message, int httpErrorCode, int appErrorCode, Exception inner)
            : base(message, inner)
        {
            HttpErrorCode = httpErrorCode;
            AppErrorCode = appErrorCode;
        }

        public override string ToString()
        {
            return GetType().Name + " (http " + HttpErrorCode + ", app " + AppErrorCode + "): " + Message;
        }
    }

    /// <summary>What is asked for is not there (user, document, file, request, token): HTTP 404.</summary>
    public class App42NotFoundException : App42Exception
    {
        public App42NotFoundException(string message, int appErrorCode)
            : base(message, App42ErrorCodes.HttpNotFound, appErrorCode) { }
    }

    /// <summary>A missing or invalid argument, or a conflict with what is stored: HTTP 400.</summary>
    public class App42BadParameterException : App42Exception
    {
        public App42BadParameterException(string message, int appErrorCode)
            : base(message, App42ErrorCodes.HttpBadRequest, appErrorCode) { }
    }
}
