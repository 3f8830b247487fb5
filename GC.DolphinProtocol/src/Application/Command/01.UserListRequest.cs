namespace GC.DolphinProtocol.Application.Command
{
    using System.Collections.Generic;
    using GC.DolphinProtocol.Application.Entity;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 用户列表
    /// </summary>
    public class UserListResponse : ApplicationMacResponse<UserListResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserListResponse"/> class.
        /// </summary>
        public UserListResponse() : base()
        {
        }

        /// <summary>
        /// Body of the user list response; its fields live as keys in the underlying dictionary, so
        /// each property reads and writes its own key.
        /// </summary>
        public new class Body : ResponseResultBody
        {
            public List<UserInfoArgs> UserList
            {
                get
                {
                    // A missing key yields null rather than an empty list, so callers must tell
                    // "not sent" from "sent empty".
                    if (this.ContainsKey(nameof(this.UserList)))
                    {
                        // If the stored value is not a JArray, such as a list assigned by the
                        // setter, the cast gives null and so does the getter.
                        return (this[nameof(this.UserList)] as JArray)?.ToObject<List<UserInfoArgs>>();
                    }

                    return null;
                }

                set => this[nameof(this.UserList)] = value; // 属性赋值时处理
            }

            /// <summary>
            /// Must match the command name used on the wire; a mismatch breaks request and response
            /// pairing.
            /// </summary>
            public override string Name => "UserList"; // 请求唯一遵循: 请求名与使用时保持一致

            public class UserInfoArgs
            {
                /// <summary>
                /// Gets or sets the 名称
                /// </summary>
                public string Name { get; set; }

                /// <summary>
                /// Gets or sets the 权限次数
                /// </summary>
                public string Level { get; set; }
            }
        }
    }
}
