namespace GC.DolphinProtocol.Application.Command
{
    using System.Collections.Generic;
    using GC.DolphinProtocol.Application.Entity;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 删除用户
    /// </summary>
    public class DeleteUserRequest : ApplicationMacRequest<DeleteUserRequest.Body>
    {
        public DeleteUserRequest() : base()
        {
        }

        /// <summary>
        /// Users to delete are sent as a list, so one request can name more than one user.
        /// </summary>
        public new class Body : ApplicationDictionary
        {
            public override string Name => "DeleteUser"; // 请求唯一遵循: 请求名与使用时保持一致

            /// <summary>
            /// Gets or sets the UserInfo
            /// </summary>
            public List<UserInfoArgs> UserInfo
            {
                get
                {
                    // Returns null when no UserInfo has been set.
                    if (this.ContainsKey(nameof(this.UserInfo)))
                    {
                        // After a list is assigned through the setter it is not a JArray, so this
                        // cast yields null until the body has come through JSON.
                        return (this[nameof(this.UserInfo)] as JArray)?.ToObject<List<UserInfoArgs>>();
                    }

                    return null;
                }

                set => this[nameof(this.UserInfo)] = value;
            }

            /// <summary>
            /// Class UserInfoArgs.
            /// </summary>
            public class UserInfoArgs
            {
                /// <summary>
                /// Gets or sets the 名称
                /// </summary>
                public string Name { get; set; }
            }
        }
    }

    /// <summary>
    /// 删除用户
    /// </summary>
    public class DeleteUserResponse : ApplicationMacResponse<DeleteUserResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteUserResponse"/> class.
        /// </summary>
        public DeleteUserResponse() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ResponseResultBody
        {
            /// <summary>
            /// Must equal the request's name "DeleteUser" so that the response is paired with it.
            /// </summary>
            public override string Name => "DeleteUser";
        }
    }
}
