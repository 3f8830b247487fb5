namespace GC.DolphinProtocol.Application.Command
{
    using GC.DolphinProtocol.Application.Entity;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 添加用户
    /// </summary>
    public class AddUserRequest : ApplicationMacRequest<AddUserRequest.Body>
    {
        public AddUserRequest() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ApplicationDictionary
        {
            public override string Name => "AddUser"; // 请求唯一遵循: 请求名与使用时保持一致

            /// <summary>
            /// Gets or sets the UserInfo
            /// </summary>
            public UserInfoArgs UserInfo
            {
                get
                {
                    // A missing UserInfo reads as null.
                    if (this.ContainsKey(nameof(this.UserInfo)))
                    {
                        // The value must be a JObject; an object set through the setter gives null
                        // until it has gone through JSON.
                        return (this[nameof(this.UserInfo)] as JObject)?.ToObject<UserInfoArgs>();
                    }

                    return null;
                }

                set => this[nameof(this.UserInfo)] = value;
            }

            /// <summary>
            /// Class UserInfo.
            /// </summary>
            public class UserInfoArgs
            {
                /// <summary>
                /// Gets or sets the 名称
                /// </summary>
                public string Name { get; set; }

                /// <summary>
                /// Gets or sets the 加密密码
                /// </summary>
                public string EncryptedPassword { get; set; }

                /// <summary>
                /// Gets or sets the 权限
                /// </summary>
                public string Level { get; set; }
            }
        }
    }

    /// <summary>
    /// 添加用户
    /// </summary>
    public class AddUserResponse : ApplicationMacResponse<AddUserResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddUserResponse"/> class.
        /// </summary>
        public AddUserResponse() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ResponseResultBody
        {
            /// <summary>
            /// Must equal the request name "AddUser".
            /// </summary>
            public override string Name => "AddUser";
        }
    }
}
