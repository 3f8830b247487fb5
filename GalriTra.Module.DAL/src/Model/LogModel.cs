/*
 * Holds one log entry for display: a sequence number, the account, the log text, a status and a
 * timestamp. Each setter goes through SetProperty from ViewModelBase, so views bound to these
 * properties can be told when a value changes.
 */
using GalriTra.Base.ViewModel;
using System;

namespace GalriTra.Module.DAL.Model
{
    public class LogModel : ViewModelBase
    {
        /// <summary>
        /// The caller sets this number. Nothing here generates or checks it, so duplicates or gaps
        /// are possible.
        /// </summary>
        private int index;
        /// <summary>
        /// 序号
        /// </summary>
        public int Index
        {
            get { return index; }
            set { SetProperty(ref index, value); }
        }

        private string user;
        /// <summary>
        /// 账户
        /// </summary>
        public string User
        {
            get { return user; }
            set { SetProperty(ref user, value); }
        }

        private string log;
        /// <summary>
        /// 日志
        /// </summary>
        public string Log
        {
            get { return log; }
            set { SetProperty(ref log, value); }
        }

        private string state;
        /// <summary>
        /// 状态
        /// </summary>
        public string State
        {
            get { return state; }
            set { SetProperty(ref state, value); }
        }

        private DateTime time;
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Time
        {
            get { return time; }
            set { SetProperty(ref time, value); }
        }
    }
}
