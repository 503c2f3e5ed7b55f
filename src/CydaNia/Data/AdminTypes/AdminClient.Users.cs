using System.Collections.Generic;
using MAClient.VELNENORClient;

namespace CydaNia.Data.AdminTypes
{
    public partial class AdminClient
    {
        /// <summary>
        /// Adds the users to the group; one answer per user.
        /// </summary>
        public List<UserShort> AddUsers(int groupIndex, List<global::MAClient.VELNENORClient.User> users)
        {
            return Call<List<UserShort>>("/users?action=add&group=" + groupIndex, users, typeof(List<global::MAClient.VELNENORClient.User>));
        }

        /// <summary>
        /// Deletes the users; one answer per user.
        /// </summary>
        public List<UserShort> DeleteUsers(List<global::MAClient.VELNENORClient.User> users)
        {
            return Call<List<UserShort>>("/users?action=delete", users, typeof(List<global::MAClient.VELNENORClient.User>));
        }
    }
}
