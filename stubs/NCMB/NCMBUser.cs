// Replaces the NCMB SDK: the account of the class "user", its sign-up and log-in. Not the SDK
// itself.
using System.Linq;

namespace NCMB
{
    public class NCMBUser : NCMBObject
    {
        public NCMBUser() : base("user")
        {
        }

        /// <summary>The signed-up or logged-in user; not kept between launches.</summary>
        public static NCMBUser CurrentUser { get; private set; }

        public string UserName
        {
            get => fields.TryGetValue("userName", out object name) ? (string)name : null;
            set => fields["userName"] = value;
        }

        public string Password
        {
            set => fields["password"] = value;
        }

        /// <summary>Stores the new user and makes it CurrentUser; a taken name stores nothing.</summary>
        public void SignUpAsync(NCMBCallback callback)
        {
            NCMBException error = NCMBServer.Find("user").Any(user => Equals(user["userName"], UserName))
                ? new NCMBException(NCMBException.DUPPLICATION_ERROR, "userName is already taken.") : null;
            if (error == null)
            {
                SaveAsync();
                CurrentUser = this;
            }
            callback?.Invoke(error);
        }

        public static void LogInAsync(string userName, string password, NCMBCallback callback)
        {
            var record = NCMBServer.LogIn(userName, password);
            CurrentUser = record == null ? null : (NCMBUser)new NCMBUser().Fill(record);
            callback?.Invoke(record == null ? new NCMBException("E401002", "Wrong user name or password.") : null);
        }

        public static void LogOutAsync()
        {
            CurrentUser = null;
        }
    }
}
