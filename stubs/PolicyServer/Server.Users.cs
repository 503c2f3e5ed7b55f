// Stand-in for the PolicyServer (see Program.cs): the enterprise's users.
using System;
using System.Collections.Generic;
using CydaNia.Diagnostics;
using MAClient.VELNENORClient;

namespace PolicyServer
{
    public partial class Server
    {
        /// <summary>The enterprise's users by user ID.</summary>
        public Dictionary<string, User> Users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);

        [Action("users/add")]
        private object AddUsers(Request request)
        {
            int group = int.Parse(request.Query["group"]);
            List<UserShort> answers = new List<UserShort>();
            foreach (User user in request.BodyAs<List<User>>())
            {
                PSException reason = PSException.None;
                if (Users.ContainsKey(user.UserID))
                    reason = PSException.UserAlreadyExists;
                else
                {
                    user.GroupIndex = group;
                    Users[user.UserID] = user;
                }
                answers.Add(new UserShort { UserID = user.UserID, ResponseCode = (int)reason, PSException = (int)reason });
            }
            return answers;
        }

        [Action("users/delete")]
        private object DeleteUsers(Request request)
        {
            List<UserShort> answers = new List<UserShort>();
            foreach (User user in request.BodyAs<List<User>>())
            {
                PSException reason = Users.Remove(user.UserID) ? PSException.None : PSException.UserNotFound;
                answers.Add(new UserShort { UserID = user.UserID, ResponseCode = (int)reason, PSException = (int)reason });
            }
            return answers;
        }
    }
}
