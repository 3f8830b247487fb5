namespace GC.DolphinProtocol.Application.Command
{
    using GC.DolphinProtocol.Application.Entity;

    /// <summary>
    /// 设置密码
    /// </summary>
    public class SetCloudPasswordRequest : ApplicationMacRequest<SetCloudPasswordRequest.Body>
    {
        public SetCloudPasswordRequest() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ApplicationDictionary
        {
            /// <summary>
            /// Must match the response name "SetCloudPassword".
            /// </summary>
            public override string Name => "SetCloudPassword"; // 请求唯一遵循: 请求名与使用时保持一致

            /// <summary>
            /// Gets or sets the 密码
            /// </summary>
            public string Password
            {
                get
                {
                    // Returns null when no password is set.
                    if (this.ContainsKey(nameof(this.Password)))
                    {
                        return this[nameof(this.Password)]?.ToString();
                    }

                    return null;
                }

                set => this[nameof(this.Password)] = value;
            }
        }
    }

    /// <summary>
    /// 设置密码
    /// </summary>
    public class SetCloudPasswordResponse : ApplicationMacResponse<SetCloudPasswordResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetCloudPasswordResponse"/> class.
        /// </summary>
        public SetCloudPasswordResponse() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ResponseResultBody
        {
            public override string Name => "SetCloudPassword";
        }
    }
}
