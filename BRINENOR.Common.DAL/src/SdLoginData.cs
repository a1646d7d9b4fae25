using System;

namespace BRINENOR.Common.DAL
{
    /// <summary>
    /// What the Sd (own account) calls post: the user name with the password, an activation or
    /// reset code, a position, or the first name and birth date that identify the user, and the
    /// subject and body of the mail the server sends.
    /// </summary>
    public class SdLoginData
    {
        public SdLoginData()
        {
        }

        public SdLoginData(string userName, string password, string subject, string body)
        {
            UserName = userName;
            Password = password;
            Subject = subject;
            Body = body;
        }

        public SdLoginData(string userName, string password, string code, string subject, string body)
            : this(userName, password, subject, body)
        {
            Code = code;
        }

        public SdLoginData(string userName, string password, double latitude, double longitude)
        {
            UserName = userName;
            Password = password;
            Latitude = latitude;
            Longitude = longitude;
        }

        public SdLoginData(string userName, string firstName, DateTime birthDate, string subject, string body)
        {
            UserName = userName;
            FirstName = firstName;
            BirthDate = birthDate;
            Subject = subject;
            Body = body;
        }

        public string UserName { get; set; }
        public string Password { get; set; }
        public string Code { get; set; }
        public string FirstName { get; set; }
        public DateTime? BirthDate { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public class LoginResponse
    {
        public string Token { get; set; }
    }
}
