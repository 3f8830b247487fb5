using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Asks for the meter's user list; the reply is UserListResponse.
    /// </summary>
    public class UserListRequest : ApplicationMacRequest<UserListRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "UserList";
        }
    }
}
