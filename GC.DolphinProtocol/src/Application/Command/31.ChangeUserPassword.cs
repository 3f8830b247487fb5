namespace GC.DolphinProtocol.Application.Command
{
    using GC.DolphinProtocol.Application.Entity;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 修改用户密码
    /// </summary>
    public class ChangeUserPasswordRequest : ApplicationMacRequest<ChangeUserPasswordRequest.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeUserPasswordRequest"/> class.
        /// </summary>
        public ChangeUserPasswordRequest() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ApplicationDictionary
        {
            /// <summary>
            /// The request goes out through the MAC request base, and the password travels in
            /// encrypted form in EncryptedPassword.
            /// </summary>
            public override string Name => "ChangeUserPassword"; // 请求唯一遵循: 请求名与使用时保持一致

            /// <summary>
            /// Gets or sets the UserInfo
            /// </summary>
            public UserInfoArgs UserInfo
            {
                get
                {
                    // UserInfo is a single object here, not a list as in DeleteUser, so it is read
                    // back as a JObject.
                    if (this.ContainsKey(nameof(this.UserInfo)))
                    {
                        // An object assigned through the setter is not a JObject, so the getter
                        // returns null until the body has been deserialized.
                        return (this[nameof(this.UserInfo)] as JObject)?.ToObject<UserInfoArgs>();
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

                /// <summary>
                /// Gets or sets the 加密密码
                /// </summary>
                public string EncryptedPassword { get; set; }
            }
        }
    }

    /// <summary>
    /// 修改用户密码
    /// </summary>
    public class ChangeUserPasswordResponse : ApplicationMacResponse<ChangeUserPasswordResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeUserPasswordResponse"/> class.
        /// </summary>
        public ChangeUserPasswordResponse() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ResponseResultBody
        {
            /// <summary>
            /// Must equal the request name so that the reply pairs with it.
            /// </summary>
            public override string Name => "ChangeUserPassword";
        }
    }
}
